/*
 * Maps Unity's reported system language to a short uppercase code; eight languages are recognised.
 */
using UnityEngine;

public class LanguageTools
{
    public static string GetUserLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
                return "CN";
            case SystemLanguage.ChineseTraditional:
                return "TW";
            case SystemLanguage.English:
                return "EN";
            case SystemLanguage.Japanese:
                return "JP";
            case SystemLanguage.Korean:
                return "KO";
            case SystemLanguage.German:
                return "DE";
            case SystemLanguage.French:
                return "FR";
            case SystemLanguage.Russian:
                return "RU";
            // Unknown and every language not listed above fall back to CN, the same code
            // Simplified Chinese gets.
            case SystemLanguage.Unknown:
            default:
                return "CN";
        }
    }
}
