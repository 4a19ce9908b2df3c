using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Manges Interactables
/// </summary>
public class InteractableMaster : MonoBehaviour
{
    /// <summary>
    /// Prefab for Canvas Dialouge
    /// </summary>
    [SerializeField]
    private Canvas npcCanvasPrefab;

    /// <summary>
    /// the active interactable in the area
    /// </summary>
    private Interactable active;

    /// <summary>
    /// checks if the flyingTextCanvas was active before pausing
    /// </summary>
    private bool activeBeforePaused;

    /// <summary>
    /// List of all Interactables
    /// </summary>
    private List<Interactable> interactables = new List<Interactable>();

    /// <summary>
    /// Canvas of the Dialouge Prefab
    /// </summary>
    private static Canvas npcCanvas;

    // Text of NPC Talking
    internal Text NPCTextUI;

    // Text of Story Scroll
    internal Text ScrollText;

    // Image of Story Scroll
    internal Image ScrollImage;

    // Image of NPC Talking
    internal Image NPCTextImage;

    // Image representing who is talking
    internal Image NPCPortImage;

    // Image representing that Key press is needed to continue dialogue
    internal Image NPCNextImage;

    // Text for Interact
    internal ItemTextControl InteractIndication;

    /// <summary>
    /// init components/canvas
    /// </summary>
    private void Awake()
    {
        // The dialogue canvas is static and survives scene loads, so only the first master
        // instantiates it; later masters reuse it.
        if (!npcCanvas)
        {
            npcCanvas = Instantiate(npcCanvasPrefab);
            SetAlphaToZero.DialogueBox = npcCanvas.GetComponent<ReferenceToInactiveGameObject>().Image.gameObject;
            DontDestroyOnLoad(npcCanvas.gameObject);
            Transform flyingTextCanvas = null;

            // The first child carrying its own Canvas is taken as the flying-label canvas; if none
            // exists the builder receives null.
            foreach (Transform child in npcCanvas.transform)
            {
                if (child.GetComponent<Canvas>() != null)
                {
                    flyingTextCanvas = child;
                    break;
                }
            }

            GameManager.ObjectBuilder.FlyingLabelCanvas = flyingTextCanvas;
        }

        // Every master, including ones created after the first, rebinds its UI references from the
        // shared canvas.
        ReferenceToInactiveGameObject references = npcCanvas.GetComponent<ReferenceToInactiveGameObject>();

        NPCTextImage = references.Image;
        NPCTextUI = references.Text;
        NPCPortImage = references.NpcImage;
        NPCNextImage = references.NpcNextImage;

        ScrollText = references.StoryDialogueText;
        ScrollImage = references.StoryScrollImage;

        InteractIndication = references.InteractIndiacation;

        // All dialogue and prompt elements start hidden; dialogues and indicators switch them on
        // when needed.
        NPCTextImage.gameObject.SetActive(false);
        NPCPortImage.gameObject.SetActive(false);
        ScrollImage.gameObject.SetActive(false);
        ScrollText.gameObject.SetActive(false);
        NPCNextImage.gameObject.SetActive(false);
        InteractIndication.gameObject.SetActive(false);

        UnitySingleton<GameManager>.Instance.OnPauseToggle += PauseToggled;
    }

    /// <summary>
    /// pause interact indication
    /// </summary>
    /// <param name="obj"></param>
    private void PauseToggled(bool obj)
    {
        // On pause the prompt's visibility is remembered and hidden, so unpausing restores it only
        // if it was showing.
        if (obj)
        {
            activeBeforePaused = InteractIndication.gameObject.activeSelf;
            InteractIndication.gameObject.SetActive(false);
        }
        else
        {
            if (activeBeforePaused)
            {
                InteractIndication.gameObject.SetActive(true);
                activeBeforePaused = false;
            }
        }
    }

    /// <summary>
    /// unsubscribes from event
    /// </summary>
    private void OnDestroy()
    {
        // During shutdown the GameManager singleton may already be gone, so unsubscribing is
        // skipped then.
        if (!Singleton.IsApplicationClosing)
        {
            UnitySingleton<GameManager>.Instance.OnPauseToggle -= PauseToggled;
        }
    }

    /// <summary>
    /// Used by the {@link Interactable} class to order itself in the Objects that the player can interact with.
    /// </summary>
    /// <param name="interactable">The interactable that is in the area (skull blink icon).</param>
    public void AddInteract(Interactable interactable)
    {
        // Distances for every entry are recomputed on each add, because the player has moved since
        // earlier adds.
        interactables.Add(interactable);

        for (int i = 0; i < interactables.Count; i++)
        {
            interactables[i].Distance = Vector2.Distance(GameManager.Player.transform.position, interactables[i].transform.position);
        }

        // Sorting ascending makes index 0 the nearest; for example distances 3.2 and 1.5 put the
        // 1.5 entry first.
        interactables = interactables.OrderBy(i => i.Distance).ToList();

        // Every entry but the nearest is deactivated, so at most one prompt is active at a time.
        for (int i = 1; i < interactables.Count; i++)
        {
            interactables[i].Active = false;
        }

        active = interactables[0];
        active.Active = true;
    }

    /// <summary>
    /// Used by the {@link Interactable} class to remove itself from the Objects that the player can interact with when it leaves the range in the door.
    /// </summary>
    /// <param name="interactable">The interactable that is in the area (skull blink icon).</param>
    public void RemoveInteract(Interactable interactable)
    {
        // Removal is skipped for items not in the list, so a duplicate or late removal does
        // nothing.
        if (!Singleton.IsApplicationClosing && interactables.Contains(interactable))
        {
            interactables.Remove(interactable);

            // The player may already be destroyed, in which case the removed item keeps its last
            // distance.
            if (GameManager.Player != null)
            {
                interactable.Distance = Vector2.Distance(GameManager.Player.transform.position, interactable.transform.position);
            }

            interactables = interactables.OrderBy(i => i.Distance).ToList();

            // When the list becomes empty the previous active reference is left as it was.
            if (interactables.Count > 0)
            {
                active = interactables[0];
            }
        }
    }
}
