/// <summary>
/// Each name is also a TextMarker name (DropDownHandling parses one into the other). The value is
/// written to the settings file and cast from the language menu's index, so the order stays fixed.
/// </summary>
public enum Languages
{
    SettingsEnglish = 0,
    SettingsFrench = 1,
    SettingsGerman = 2,
    SettingsItalian = 3,
    SettingsSpanish = 4,
    SettingsRussian = 5
}
