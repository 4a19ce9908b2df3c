/// <summary>
/// Save INI data wrapper. Nothing is written in this format yet.
/// </summary>
public class IniDataWrapper
{
}
