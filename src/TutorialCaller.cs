using UnityEngine;

/// <summary>
/// Shows a tutorial panel once per save, when code enables this component (an item, a station
/// or an unlocked object seen for the first time). Play pauses while the panel shows; the panel's
/// button calls CloseTutorial. While another panel shows, this one waits its turn.
/// </summary>
public class TutorialCaller : MonoBehaviour
{
    public int TutorialIndex;
    public GameObject TutorialPanel;

    private bool isShowing;

    private void OnEnable()
    {
        TryShowTutorial();
    }

    private void Update()
    {
        if (!isShowing)
        {
            TryShowTutorial();
        }
    }

    private void OnDisable()
    {
        // An object removed while its panel shows must not leave play paused.
        if (isShowing)
        {
            CloseTutorial();
        }
    }

    private void TryShowTutorial()
    {
        if (SaveFileManager.GetBoolAtIndex(SaveFileConstants.SAVECONSTS.TUTORIAL_0 + TutorialIndex))
        {
            enabled = false;
            return;
        }
        if (TutorialManager.TutorialIsActive)
        {
            return;
        }

        isShowing = true;
        TutorialPanel.SetActive(true);
        TutorialManager.TutorialIsActive = true;
        Time.timeScale = 0;
    }

    public void CloseTutorial()
    {
        isShowing = false;
        TutorialPanel.SetActive(false);
        TutorialManager.TutorialIsActive = false;
        Time.timeScale = 1;

        SaveFileManager.SetBoolAtIndex(true, SaveFileConstants.SAVECONSTS.TUTORIAL_0 + TutorialIndex);
        SaveFileManager.SaveGame();
        enabled = false;
    }
}
