/// <summary>
/// Holds one flag, WorkDone, which callers can set and read.
/// </summary>
public class BoolHolder
{
    internal bool WorkDone;
}
