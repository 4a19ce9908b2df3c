/// <summary>
/// What a DropDownHandling lists.
/// </summary>
public enum DropDownType
{
    Resolution,
    Language
}
