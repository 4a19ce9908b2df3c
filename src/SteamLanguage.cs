/*
 * Maps the Steam client's UI language name to one of the game's localization settings and passes
 * it to LocalizationKit.
 */
using UnityEngine;
using Steamworks;
public class SteamLanguage : UnitySingleton<SteamLanguage>
{
    private static SteamLanguage _instance;
    private string steam_uiLanguage;
    /// <summary>
    /// Creates the instance on first access and keeps it in this class's own static field.
    /// </summary>
    public static SteamLanguage Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SteamLanguage();
            }

            return _instance;
        }
    }

    public void GetSteamLanguageCode()
    {
        // The language is read from Steam again on every call.
        steam_uiLanguage = SteamUtils.GetSteamUILanguage();

        // Matching is exact and case-sensitive, so any unlisted name or other capitalisation falls
        // through to the default.
        switch (steam_uiLanguage)
        {
            case "English":
                LocalizationKit.Instance.OnLanguageChanges(Languages.SettingsEnglish);
                break;
            case "russian":
                LocalizationKit.Instance.OnLanguageChanges(Languages.SettingsRussian);
                break;
            case "spanish":
                LocalizationKit.Instance.OnLanguageChanges(Languages.SettingsSpanish);
                break;
            case "italian":
                LocalizationKit.Instance.OnLanguageChanges(Languages.SettingsItalian);
                break;
            case "french":
                LocalizationKit.Instance.OnLanguageChanges(Languages.SettingsFrench);
                break;
            case "german":
                LocalizationKit.Instance.OnLanguageChanges(Languages.SettingsGerman);
                break;
            // The default also selects English, so an unknown language never leaves the setting
            // unchanged.
            default:
                LocalizationKit.Instance.OnLanguageChanges(Languages.SettingsEnglish);
                break;
        }

    }
}
