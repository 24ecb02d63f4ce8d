/*
 * Fades the object's sprite out and destroys it. After a 3-second wait, alpha drops by 0.1 every
 * 0.1 s until it falls below zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemFadeOut : MonoBehaviour
{
    public SpriteRenderer rend;
    void Start()
    {
        // Falls back to this object's own renderer when none was assigned.
        if(rend == null)
        {
            rend = gameObject.GetComponent<SpriteRenderer>();
        }
        StartCoroutine(FadeOutAnimation());

    }
    void Update()
    {
        
    }

    IEnumerator FadeOutAnimation()
    {

        yield return new WaitForSeconds(3f);

        while(rend.color.a >= 0)
        {
            rend.color = new Color(rend.color.r, rend.color.g,rend.color.b,rend.color.a - 0.1f);
            yield return new WaitForSeconds(0.1f);
        }
        Destroy(gameObject);
        yield return null;
    }
}
