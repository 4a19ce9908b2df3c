/// <summary>
/// Cursor looks, matched against CursorVariation.TargetStyle.
/// </summary>
public enum CursorStyle
{
    Normal,
    Interactable
}
