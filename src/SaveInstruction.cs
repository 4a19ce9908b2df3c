/// <summary>
/// Save destinations with explicit codes: None 0, Local 1, Steam 2.
/// </summary>
public enum SaveInstruction
{
    None = 0,
    Local = 1,
    Steam = 2
}
