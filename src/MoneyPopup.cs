using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the money a customer paid as "+amount": the text pops up, stays for ShowTime seconds and
/// hides again.
/// </summary>
public class MoneyPopup : MonoBehaviour
{
    public Text MoneyText;
    public float ShowTime = 1f;

    void Awake()
    {
        MoneyText.enabled = false;
    }

    public void StartMoneyPopupAnimation(int amount)
    {
        MoneyText.text = "+" + amount;
        StopAllCoroutines();
        StartCoroutine(MoneyPopupAnimation());
    }

    private IEnumerator MoneyPopupAnimation()
    {
        MoneyText.enabled = true;
        for (int i = 0; i < 10; i++)
        {
            MoneyText.transform.localScale += Vector3.one * 0.02f;
            yield return new WaitForSeconds(0.01f);
        }
        for (int i = 0; i < 10; i++)
        {
            MoneyText.transform.localScale -= Vector3.one * 0.02f;
            yield return new WaitForSeconds(0.01f);
        }
        MoneyText.transform.localScale = Vector3.one;
        yield return new WaitForSeconds(ShowTime);
        MoneyText.enabled = false;
    }
}
