// Plain stand-in for Unity's UI package (UnityEngine.UI / EventSystems base class), not the real package.
using UnityEngine;

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components: a MonoBehaviour that can tell whether it is live.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        /// <summary>True while the component is enabled and its GameObject is active in the hierarchy.</summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
