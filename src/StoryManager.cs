using UnityEngine;

/// <summary>
/// The story: stage n (1 to 12) opens at shop level n, and reaching a day's money goal on the
/// highest stage opened raises the shop level by one.
/// </summary>
public class StoryManager : MonoBehaviour
{
    // The stage being played, 1 to 12; 0 before any stage was chosen.
    public static int CurrentStage = 0;
    // Set when the final stage is won; MenuManager shows the end screen once and clears it.
    public static bool GameFinished = false;

    // The money earned on the day just ended, set by GamePlayManager before CheckStageCondition.
    public int CurrentMoney;
    // Money goal of one day on stages 1 to 12 (index = stage - 1).
    public int[] StageMoneyGoals = { 40, 60, 80, 100, 120, 140, 160, 180, 200, 220, 240, 260 };

    /// <summary>
    /// Called by a stage button before the stage's scene is loaded.
    /// </summary>
    public void SetCurrentStage(int stage)
    {
        CurrentStage = stage;
    }

    /// <summary>
    /// Called at the end of a story day. Replaying a stage below the highest one opened earns
    /// money only.
    /// </summary>
    public void CheckStageCondition(int stage)
    {
        int shopLevel = SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_SHOP_LEVEL);
        if (stage == shopLevel && CurrentMoney >= StageMoneyGoals[stage - 1])
        {
            shopLevel++;
            SaveFileManager.SetIntAtIndex(shopLevel, SaveFileConstants.SAVECONSTS.PLAYER_SHOP_LEVEL);
            SaveFileManager.SaveGame();

            // The shop opens with its tutorial after the first stage.
            if (stage == 1)
            {
                GameSettings.ShopTutorialRequired = true;
            }
            // Shop levels 11 and 13 open the game modes 2 and 3 (see MenuManager's dropdown).
            if (shopLevel == 11 || shopLevel == 13)
            {
                GameSettings.NewModeHintRequired = true;
            }
        }
    }
}
