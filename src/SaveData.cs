/*
 * Serializable container for player progress and settings: coin and key totals, highscore,
 * unlocked levels, the mute flag, and per-item upgrade and achievement arrays.
 */
using UnityEngine;

[System.Serializable]
public class SaveData
{
    public int      currentCoins,
                    earnedCoins,
                    currentKeys,
                    earnedKeys,
                    highscore,
                    LevelsUnlocked;
    public bool     isSoundMuted;
    public  int[]   itemDurationLevelStatus,
                    itemCooldownLevelStatus;
    public bool[]   timedAchievementStatus;
}
