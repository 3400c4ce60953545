/*
 * Serializable quiz entry with an index, title, description, reward amount and heart-reward flag.
 */
using System;

[Serializable]
public class J_QuizInfo {
    public int quizIndex;
    public string quizTitle;
    public string quizDescription;
    public int rewardAmount;
    public bool isHeartReward;    
}
