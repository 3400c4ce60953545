/// <summary>
/// Four prism kinds, and skill types that mirror them one to one.
/// </summary>
public enum PrismType
{
    SKY = 0,
    WATER = 1,
    HUMAN = 2,
    RECHARGE = 3,
}

public enum Skill_Type
{
    SKILL0 = PrismType.SKY,
    SKILL1 = PrismType.WATER,
    SKILL2 = PrismType.HUMAN,
    SKILL3 = PrismType.RECHARGE,
}
