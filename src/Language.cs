/// <summary>
/// Static holder for the interface language name, defaulting to Chinese.
/// </summary>
public static class Language
{
    public static string LocalLanguage = "Chinese";
}
