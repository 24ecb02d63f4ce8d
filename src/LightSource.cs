/*
 * Raises the main camera's bloom intensity by 0.1 once on start.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class LightSource : MonoBehaviour
{
    void Start()
    {
        Camera.main.GetComponent<BloomOptimized>().intensity += 0.1f;
    }

    void Update()
    {
        
    }
}
