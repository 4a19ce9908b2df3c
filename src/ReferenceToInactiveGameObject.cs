/*
 * Exposes read-only properties over Inspector-assigned references to the NPC dialogue text, box
 * image and portrait, the story scroll image and text, the interaction indicator and the
 * next-prompt image. Other code reaches these elements through this component instead of searching
 * for them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReferenceToInactiveGameObject : MonoBehaviour {
    
    [SerializeField] private Text npcDialogueText;
    [SerializeField] private Image npcDialogueImage;
    [SerializeField] private Image npcDialoguePortrait;
    [SerializeField] private Image storyScrollImage;
    [SerializeField] private Text storyDialogueText;
    [SerializeField] private ItemTextControl interactIndication;
    [SerializeField] private Image npcNextImage;
    
    public Text Text => npcDialogueText;
    public Image Image => npcDialogueImage;
    public Image NpcImage => npcDialoguePortrait;
    public Image StoryScrollImage => storyScrollImage;
    public Text StoryDialogueText => storyDialogueText;
    public ItemTextControl InteractIndiacation => interactIndication;
    public Image NpcNextImage => npcNextImage;
}
