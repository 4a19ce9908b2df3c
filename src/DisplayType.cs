/// <summary>
/// How InteractDialogue shows its messages.
/// </summary>
public enum DisplayType
{
    DialogueBox,
    Scroll
}
