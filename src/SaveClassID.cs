/// <summary>
/// Save class identifiers: None at zero and Demo at one.
/// </summary>
public enum SaveClassID
{
    None,
    Demo
}
