/// <summary>
/// Reward kinds numbered from 0, with Empty set apart at -1.
/// </summary>
public enum RewardType
{
    Empty = -1,
    GainGem = 0,
    Unconnected = 1,
    GoldApple = 2,
    SkillRecharge = 3,
}
