/*
 * Turns milestones stored in the save file into platform achievement unlocks. Each Check method
 * reads counters through SaveFileManager and compares them with fixed thresholds. It calls
 * UnlockAchievement for every tier that is met, and UnlockAchievement forwards the enum's integer
 * value to the LorvaTec platform manager unless the game runs in demo mode. ResetAchievements
 * clears twelve entries directly through Steamworks by string ID. The checks keep no state of
 * their own, so they can be called at any time and will again request every tier the saved values
 * already satisfy.
 */
using UnityEngine;
using LorvaTec.General;
using LorvaTec.Platform;
using LorvaTec.Platform.Achievements;

public class AchievementManager : MonoBehaviour
{
    /// <summary>
    /// UnlockAchievement sends these integer values, 0 to 11, to the platform, and they match the
    /// suffixes of the Steam IDs cleared in ResetAchievements. Inserting or reordering members
    /// therefore changes which platform achievement each name unlocks.
    /// </summary>
    public enum ACHIEVEMENT
    {
        FirstDay,           //0

        JuniorAlchemist,    //1
        SeniorAlchemist,    //2
        MasterAlchemist,    //3

        FullHouse,          //4
        Functionality,      //5
        BeautifulShop,      //6

        StillPoor,          //7
        Rich,               //8
        Richer,             //9
        Richest,            //10
        Decadent            //11
    }

    /// <summary>
    /// Does nothing in demo mode. Otherwise it forwards the enum's integer value, or logs a warning
    /// when the platform manager instance is missing, so callers need no null check of their own.
    /// </summary>
    public static void UnlockAchievement(ACHIEVEMENT achievement)
    {
        if(!GameSettings.DemoMode)
        {
            if(LorvaTec.Platform.Achievements.AchievementManager.Instance)
            {
                LorvaTec.Platform.Achievements.AchievementManager.Instance.UnlockAchievementIfPossible((int) achievement);
            }
            else
            {
                LorvaTec.General.Log.Warn("AchievementManager", "Could not reach LorvaTec achievement manager.");
                return;
            }
        }
    }

    /// <summary>
    /// Clears through Steamworks directly, bypassing both the demo-mode check and the LorvaTec
    /// manager. The twelve string IDs have to be kept in step with the ACHIEVEMENT enum by hand.
    /// </summary>
    public static void ResetAchievements()
    {
        Steamworks.SteamUserStats.ClearAchievement("ACHIEVEMENT_0");
        Steamworks.SteamUserStats.ClearAchievement("ACHIEVEMENT_1");
        Steamworks.SteamUserStats.ClearAchievement("ACHIEVEMENT_2");
        Steamworks.SteamUserStats.ClearAchievement("ACHIEVEMENT_3");
        Steamworks.SteamUserStats.ClearAchievement("ACHIEVEMENT_4");
        Steamworks.SteamUserStats.ClearAchievement("ACHIEVEMENT_5");
        Steamworks.SteamUserStats.ClearAchievement("ACHIEVEMENT_6");
        Steamworks.SteamUserStats.ClearAchievement("ACHIEVEMENT_7");
        Steamworks.SteamUserStats.ClearAchievement("ACHIEVEMENT_8");
        Steamworks.SteamUserStats.ClearAchievement("ACHIEVEMENT_9");
        Steamworks.SteamUserStats.ClearAchievement("ACHIEVEMENT_10");
        Steamworks.SteamUserStats.ClearAchievement("ACHIEVEMENT_11");
    }

    /// <summary>
    /// The ifs are independent rather than else-if, so every tier at or below the count is
    /// requested. For example, 120 sold potions unlocks SeniorAlchemist and JuniorAlchemist but not
    /// MasterAlchemist.
    /// </summary>
    public static void CheckSoldPotions()
    {
        int potions = SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_SOLD_POTIONS_TOTAL);

        if(potions >= 250)
        {
            UnlockAchievement(AchievementManager.ACHIEVEMENT.MasterAlchemist);
        }
        if (potions >= 100)
        {
            UnlockAchievement(AchievementManager.ACHIEVEMENT.SeniorAlchemist);
        }
        if (potions >= 50)
        {
            UnlockAchievement(AchievementManager.ACHIEVEMENT.JuniorAlchemist);
        }
    }

    /// <summary>
    /// Each group requires every listed save slot to reach its own minimum, and a single slot that
    /// falls short blocks that achievement. The three groups are checked independently of each
    /// other.
    /// </summary>
    public static void CheckShopItems()
    {
        // if function enhancements are bought
        if( SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_OBJECT_0) >= 3
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_OBJECT_1) >= 2
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_OBJECT_2) >= 2
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_OBJECT_3) >= 3
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_OBJECT_4) >= 2
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_OBJECT_5) >= 1
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_OBJECT_6) >= 2
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_OBJECT_7) >= 2
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_OBJECT_8) >= 3
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_OBJECT_9) >= 3
            )
        {
            UnlockAchievement(AchievementManager.ACHIEVEMENT.Functionality);
        }

        // if shop adornments are bought
        if (SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_DECORATION_0) >= 1
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_DECORATION_1) >= 1
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_DECORATION_2) >= 2
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_DECORATION_3) >= 1
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_DECORATION_4) >= 1
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_DECORATION_5) >= 1
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_DECORATION_6) >= 2
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_DECORATION_7) >= 1
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_DECORATION_8) >= 2
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_DECORATION_9) >= 1
            )
        {
            UnlockAchievement(AchievementManager.ACHIEVEMENT.BeautifulShop);
        }

        // if all NPC costumes are unlocked
        if (SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_SKIN_0) == 1
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_SKIN_1) == 1
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_SKIN_2) == 1
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_SKIN_3) == 1
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_SKIN_4) == 1
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_SKIN_5) == 1
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_SKIN_6) == 1
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_SKIN_7) == 1
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_SKIN_8) == 1
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_SKIN_9) == 1
            && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_SKIN_10) == 1
            )
        {
            // Reached only when every one of the eleven skin slots holds exactly 1, not merely at
            // least 1.
            UnlockAchievement(AchievementManager.ACHIEVEMENT.FullHouse);
        }
    }

    /// <summary>
    /// Reads PLAYER_MONEY_TOTAL, the lifetime total that GamePlayManager.SaveValues keeps
    /// increasing. Like the potion check, it requests every tier at or below the value: 3000
    /// unlocks Richer, Rich and StillPoor.
    /// </summary>
    public static void CheckTotalMoney()
    {
        int money = SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_MONEY_TOTAL);

        if(money >= 10000)
        {
            UnlockAchievement(AchievementManager.ACHIEVEMENT.Decadent);
        }
        if (money >= 5000)
        {
            UnlockAchievement(AchievementManager.ACHIEVEMENT.Richest);
        }
        if (money >= 2500)
        {
            UnlockAchievement(AchievementManager.ACHIEVEMENT.Richer);
        }
        if (money >= 1000)
        {
            UnlockAchievement(AchievementManager.ACHIEVEMENT.Rich);
        }
        if (money >= 300)
        {
            UnlockAchievement(AchievementManager.ACHIEVEMENT.StillPoor);
        }
    }
}
