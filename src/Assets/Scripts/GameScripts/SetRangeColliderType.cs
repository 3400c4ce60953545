public enum SetRangeColliderType
{
    BASIC = 0,
    GROUND = BASIC,
    RIVER = 1,
}
