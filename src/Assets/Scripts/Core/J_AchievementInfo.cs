/*
 * Serializable achievement definition with a title, two descriptions, aim and reward int arrays,
 * and a heart-reward flag.
 */
using System;

[Serializable]
public class J_AchievementInfo {
    public int achievementIndex;
    public string achievementTitle;

    public string beforeDiscription;
    public string afterDiscription;

    public int[] aimValue;
    public int[] rewardAmount;

    public bool isHeartReward;
}
