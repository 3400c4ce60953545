/// <summary>
/// Skill use ids: achievement 38 and daily achievement 4.
/// </summary>
public enum AchievementType
{
    USE_SKILL = 38,
}

public enum DayAchievementType
{
    USE_SKILL = 4,
}
