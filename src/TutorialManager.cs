using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tutorials of a stage scene. Soft tutorials are hint objects (by index) that show until the
/// player does their step; the steps done are saved at the end of the day, and hints saved as
/// done stay hidden. Tutorial panels are shown by TutorialCaller, one at a time.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    // True while a tutorial panel is shown; play is paused then.
    public static bool TutorialIsActive = false;

    public GameObject[] SoftTutorials;

    private static TutorialManager instance;
    // Soft tutorials done today, saved by SaveTutorialStates.
    private static List<int> softTutorialsDone = new List<int>();

    private void Awake()
    {
        instance = this;
        TutorialIsActive = false;
        softTutorialsDone.Clear();
    }

    private void Start()
    {
        for (int i = 0; i < SoftTutorials.Length; i++)
        {
            if (SoftTutorials[i] != null && SaveFileManager.GetBoolAtIndex(SaveFileConstants.SAVECONSTS.SOFT_TUTORIAL_0 + i))
            {
                SoftTutorials[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// The player did the step of soft tutorial index. Stations call this in every scene, also
    /// where no hint is placed.
    /// </summary>
    public static void HideSoftTutorial(int index)
    {
        if (!softTutorialsDone.Contains(index))
        {
            softTutorialsDone.Add(index);
        }
        if (instance != null && index < instance.SoftTutorials.Length && instance.SoftTutorials[index] != null)
        {
            instance.SoftTutorials[index].SetActive(false);
        }
    }

    /// <summary>
    /// Puts today's steps in the save values; GamePlayManager writes the file right after.
    /// </summary>
    public static void SaveTutorialStates()
    {
        foreach (int index in softTutorialsDone)
        {
            SaveFileManager.SetBoolAtIndex(true, SaveFileConstants.SAVECONSTS.SOFT_TUTORIAL_0 + index);
        }
    }
}
