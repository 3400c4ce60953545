/// <summary>
/// Two game modes, NORMAL as 0 and EDIT as 1.
/// </summary>
public enum GameState
{
    NORMAL = 0,
    EDIT = 1,
}
