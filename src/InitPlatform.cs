/*
 * Marks the game as running on Windows when its scene starts.
 */
using UnityEngine;

public class InitPlatform : MonoBehaviour
{
    void Start()
    {
		GameSettings.CurrentPlatform = GameSettings.Platform.Windows; 
    }
}
