/*
 * Serializable achievement record holding an integer index, a string id and a PS4 id, whose status
 * starts as UNKNOWN and changes only through SetStatus.
 */
using System;
using UnityEngine;

namespace LorvaTec.Platform.Achievements
{
    [Serializable]
    public class Achievement
    {
        public int IndexId;
        public string StringId;
        public int Ps4Id;

        public AchievementStatus Status { get; private set; }

        public enum AchievementStatus
        {
            UNKNOWN,
            LOCKED,
            UNLOCKED
        }

        public void SetStatus(AchievementStatus newStatus)
        {
            Status = newStatus;
        }

        public override string ToString()
        {
            // Formats as StringId(IndexId), for example "first(3)".
            return String.Format("{0}({1})", StringId, IndexId);
        }
    }
}
