/// <summary>
/// Save formats with explicit codes 1 to 4; None is implicitly 0.
/// </summary>
public enum SaveFileType
{
    None,
    Json = 1,
    Xml = 2,
    Ini = 3,
    Custom = 4
}
