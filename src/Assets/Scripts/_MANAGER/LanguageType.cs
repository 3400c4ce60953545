/// <summary>
/// Language choices: Korean as 0 and English as 1, matching IntroScene's file order.
/// </summary>
public enum LanguageType
{
    KOREAN = 0,
    ENGLISH = 1,
}
