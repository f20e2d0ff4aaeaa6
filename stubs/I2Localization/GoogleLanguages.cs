// Stand-in for I2 Localization's GoogleLanguages: the language names its callers pass, with their codes.
using System.Collections.Generic;

public static class GoogleLanguages
{
    static readonly Dictionary<string, string> codes = new Dictionary<string, string>
    {
        { "English", "en" }, { "Korean", "ko" }, { "Japanese", "ja" }, { "ChineseSimplified", "zh-CN" },
        { "French", "fr" }, { "German", "de" }, { "Spanish", "es" }
    };

    /// <summary>The language's name and code; an unknown name gives itself and an empty code.</summary>
    public static void UnPackCodeFromLanguageName(string fullName, out string language, out string code)
    {
        language = fullName;
        code = codes.TryGetValue(fullName, out string c) ? c : string.Empty;
    }
}
