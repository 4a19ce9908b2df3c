/// <summary>
/// Keyboard layouts; the value is the dropdown index and is written to the settings file.
/// </summary>
public enum KeyboardSelections
{
    QWERTY = 0,
    AZERTY = 1
}
