// Plain stand-in for the Steamworks.NET client API (namespace Steamworks), not the real package.
// Achievements are kept in memory only: nothing is sent anywhere.
//   Tests: SteamUserStats.GetAchievement(name, out achieved), SetAchievementCount(name).
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        private static readonly Dictionary<string, bool> s_Achieved = new Dictionary<string, bool>();
        private static readonly Dictionary<string, int> s_SetCalls = new Dictionary<string, int>();

        public static bool SetAchievement(string pchName)
        {
            if (string.IsNullOrEmpty(pchName))
                return false;
            s_Achieved[pchName] = true;
            int n;
            s_SetCalls.TryGetValue(pchName, out n);
            s_SetCalls[pchName] = n + 1;
            return true;
        }

        /// <summary>Unknown names read as not achieved.</summary>
        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = false;
            if (string.IsNullOrEmpty(pchName))
                return false;
            s_Achieved.TryGetValue(pchName, out pbAchieved);
            return true;
        }

        public static bool ClearAchievement(string pchName)
        {
            if (string.IsNullOrEmpty(pchName))
                return false;
            s_Achieved[pchName] = false;
            return true;
        }

        public static bool StoreStats()
        {
            return true;
        }

        /// <summary>Tests: how many times SetAchievement(name) was called for this name.</summary>
        public static int SetAchievementCount(string pchName)
        {
            int n;
            s_SetCalls.TryGetValue(pchName ?? string.Empty, out n);
            return n;
        }
    }
}
