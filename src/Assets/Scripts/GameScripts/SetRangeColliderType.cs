/// <summary>
/// Two placement collider kinds: BASIC as 0 and RIVER as 1.
/// </summary>
public enum SetRangeColliderType
{
    BASIC = 0,
    RIVER = 1,
}
