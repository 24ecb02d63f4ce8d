using System;
using System.Collections.Generic;
using UnityEngine;
using LorvaTec.Platform.Achievements;
using LorvaTec.General;

#if UNITY_PS4
using UnityEngine.PS4;
#endif

namespace LorvaTec.Platform.PS4
{
    public class PS4TrophyApi : IAchievementApi
    {
        private const string LOG_NAME = "PS4TrophyApi";
        private List<int> _unlockedTrophies;
        private bool _trophyPackRegistered;
        private bool _trophiesCollected;

        public bool IsInitialized { get { return _trophyPackRegistered && _trophiesCollected; } }

        public void ShutDown()
        {
        }

        public bool Init()
        {
            return true;
        }

        public void UnlockAchievement(Achievement achievement)
        {
            Log.DebugEnter(LOG_NAME, "UnlockAchievement(" + achievement + ")");
            if (!IsInitialized)
            {
                Log.DebugExit(LOG_NAME, "UnlockAchievement() : API not initialized yet!");
                return;
            }
            if (achievement.Ps4Id < 0)
            {
                Log.DebugExit(LOG_NAME, "UnlockAchievement() : cancelled unlock: Trophy not available for PS4 platform.");
                return;
            }
            Log.DebugExit(LOG_NAME, "UnlockAchievement()");
        }

        public bool IsAchievementUnlocked(Achievement achievement)
        {
            if (!IsInitialized) return false;
            if (_unlockedTrophies.Contains(achievement.Ps4Id))
                return true;

            return false;
        }
    }


    public class Ps4CustomPlayerPrefs : MonoBehaviour
    {
        public static Ps4CustomPlayerPrefs Instance { get; private set; }
        private float _timeSinceLastSave = 0;
        public string SaveTitle;
        public string SaveSubTitle;
        public string SaveDetails;
        public bool AutoSaveInInterval = true;
        public int SaveInterval = 30;

        void Awake()
        {
        }

        void Update()
        {
        }
    }
}
