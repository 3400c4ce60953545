public enum GameState
{
    GENERAL = 0,
    NORMAL = GENERAL,
    PLAY = GENERAL,
    VISIT = GENERAL,
    GAME = GENERAL,
    EDIT = 1,
}
