/*
 * Adapts menu visuals to the platform stored in GameSettings. Awake copies that platform and, on
 * console platforms, retargets store-dependent components. Start then swaps sprites and toggles
 * the objects that the inspector lists per platform.
 */
using UnityEngine;
using UnityEngine.UI;
using LorvaTec.Platform;

public class MenuPlatformManager : MonoBehaviour
{
    [Header("Graphics")]
    public PlatformGraphicsEntry[] platformGraphicsEntries;

    [Header("GameObjects")]
    public PlatformGameObject[] platformObjectsToHide;
    public PlatformGameObject[] platformObjectsToShow;


    public GameSettings.Platform currentPlatform;
    public DependsOnTargetPlatforms dependsOnTargetPlatforms;
    void Awake()
    {
		
		currentPlatform = GameSettings.CurrentPlatform; 
		if(dependsOnTargetPlatforms != null)
		{
		// For XBoxOne, SeriesX and NintendoSwitch, the store target and every
		// DependsOnTargetPlatforms component on the referenced object are set to SWITCH. Each
		// component's Awake is called again after its TargetPlatforms list is replaced.
		if( GameSettings.CurrentPlatform == GameSettings.Platform.XBoxOne ||  GameSettings.CurrentPlatform == GameSettings.Platform.SeriesX || GameSettings.CurrentPlatform == GameSettings.Platform.NintendoSwitch)
        {
        BuildParameters.TargetStore = TargetStorePlatform.SWITCH;
        DependsOnTargetPlatforms[] dependents = dependsOnTargetPlatforms.GetComponents<DependsOnTargetPlatforms>(); //this wil find duplicate depends on target platforms

        foreach(DependsOnTargetPlatforms dependent in dependents)
        {
        dependent.TargetPlatforms = new TargetStorePlatform[]{TargetStorePlatform.SWITCH};
        dependent.Awake();
        }
        }
		}
    }

    

    private void Start()
    {
        // ShowObjects runs after HideObjects, so an object listed in both arrays for the current
        // platform ends up active.
        ChangeGraphics();
        HideObjects();
        ShowObjects();
        
        
    }

    private void ChangeGraphics()
    {
        foreach (PlatformGraphicsEntry entry in platformGraphicsEntries)
        {
            foreach (PlatformSprite ps in entry.platformSprites)
            {
                // The first sprite matching the platform wins; with no match the Image keeps its
                // current sprite.
                if (ps.platform == currentPlatform)
                {
                    entry.target.sprite = ps.sprite;
                    break;
                }
            }
        }
    }

    private void HideObjects()
    {
        foreach (PlatformGameObject plObject in platformObjectsToHide)
        {
            if (plObject.platform == currentPlatform)
            {
                plObject.targetObject.SetActive(false);
            }
        }
    }

    private void ShowObjects()
    {
        foreach (PlatformGameObject plObject in platformObjectsToShow)
        {
            if (plObject.platform == currentPlatform)
            {
                plObject.targetObject.SetActive(true);
            }
        }
    }


}

/// <summary>
/// Serializable so entries can be filled in the inspector; each pairs one Image with its sprite per
/// platform.
/// </summary>
[System.Serializable]
public class PlatformGraphicsEntry
{
    public string name;
    public Image target;
    public PlatformSprite[] platformSprites;

}

[System.Serializable]
public class PlatformSprite
{
    public Sprite sprite;
    public GameSettings.Platform platform;
}

[System.Serializable]
public class PlatformGameObject
{
    public GameObject targetObject;
    public GameSettings.Platform platform;
}
