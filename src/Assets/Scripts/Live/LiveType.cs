/// <summary>
/// Enums for kinds of living things and for emotions, and int constants for interaction kinds; NONE
/// is -1 in both.
/// </summary>
public enum LiveType
{
    NONE = -1,
    ANIMAL = 0,
    FISH = 1,
    SPECIAL = 2,
    EGG = 3,
    POLYWOG = 4,
}

public enum EmotionType
{
    HAPPY,
    HOPE,
    FULL,
    SURPRISE,
    HUNGRY,
    ANGRY,
    DIFFICULT,
    WONDER,
    SING,
}

public static class InteractionKind
{
    public const int NONE = -1;
    public const int NORMAL = 0;
}
