/*
 * Hides a shop tutorial icon at start unless GameSettings still wants the new-mode hint, and
 * clears that flag when the icon is dismissed.
 */
using UnityEngine;

namespace LorvaTec.PotionPartyCustom
{
    public class ShopTutorialIcon : MonoBehaviour
    {
        void Start()
        {
            if (!GameSettings.NewModeHintRequired)
            {
                this.gameObject.SetActive(false);
            }
        }

        public void DeactivateTutorialIcon()
        {
            GameSettings.NewModeHintRequired = false;
            this.gameObject.SetActive(false);
        }
    }
}
