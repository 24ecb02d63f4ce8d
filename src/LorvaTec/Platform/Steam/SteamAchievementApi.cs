using Steamworks;
using LorvaTec.Platform.Achievements;

namespace LorvaTec.Platform.Steam
{
    /// <summary>
    /// Steam achievements through SteamUserStats, by the achievement's StringId.
    /// </summary>
    public class SteamAchievementApi : IAchievementApi
    {
        public bool Init()
        {
            return true;
        }

        public void UnlockAchievement(Achievement achievement)
        {
            SteamUserStats.SetAchievement(achievement.StringId);
            SteamUserStats.StoreStats();
        }

        public bool IsAchievementUnlocked(Achievement achievement)
        {
            bool achieved;
            return SteamUserStats.GetAchievement(achievement.StringId, out achieved) && achieved;
        }

        public void ShutDown()
        {
        }
    }
}
