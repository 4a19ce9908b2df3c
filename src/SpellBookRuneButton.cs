/*
 * Handles hover, selection and drag for a rune icon in the spellbook. Init must run before any
 * pointer or drag event, because it caches the hierarchy, the controller and the components that
 * every other method uses. Hovering swaps the controller's rune name and description for this
 * rune's text, and leaving puts the saved text back. Selecting writes the same text and also sets
 * the controller's SelectedRune. Dragging lifts the button's parent under the canvas root so it
 * draws above the rest of the UI, and ending the drag returns it and clears the selection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Image))]
public class SpellBookRuneButton : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField]
    private Rune rune;
    [SerializeField]
    private AddToButtonContainer container;

    private Transform root;
    private Transform parent;
    private CanvasGroup group;
    private Image spriteImage;
    private Vector2 startPosition;

    private Transform grandParent;
    /// <summary>
    /// Filled by OnPointerEnter so OnPointerExit can restore the text; an exit with no earlier
    /// enter writes null into both fields.
    /// </summary>
    private string earlierRunerName, earlierRuneDescription;
    private SpellbookController controller;


    public void Init(SpellbookController controller, Rune rune)
    {
        root = transform.root;
        parent = transform.parent;

        // Cached because OnBeginDrag moves parent under root, and OnEndDrag needs this to move it
        // back.
        grandParent = parent.parent;
        this.controller = controller;
        this.rune = rune;

        spriteImage = GetComponent<Image>();
        spriteImage.sprite = rune.Icon;

        // The drag handlers toggle raycast blocking through this CanvasGroup.
        group = GetComponent<CanvasGroup>();
    }

    public void OnPointerEnter()
    {
        earlierRunerName = controller.runeName.text;
        earlierRuneDescription = controller.runeDescription.text;

        controller.runeName.text = rune.ItemName;
        controller.runeDescription.text = LocalizationKit.Instance[TextMarker.SpellbookButtonHoverType] + " - " + LocalizationKit.Instance[rune.RuneType] + "\n" +
            LocalizationKit.Instance[TextMarker.SpellbookSpellDescription] + "\n" + rune.Description;


    }

    public void OnPointerExit()
    {
        controller.runeName.text = earlierRunerName;
        controller.runeDescription.text = earlierRuneDescription;
    }

    /// <summary>
    /// When the call comes from an event, the rune is chosen only if controller.CanChangeText is
    /// true; a direct call (false) always chooses it. Nothing happens while controller is null.
    /// </summary>
    public void SelectRune(bool callCameFromEvent)
    {


        if (controller != null)
        {

            if (callCameFromEvent && controller.CanChangeText)
            {
                ChosenRune();
            }
            else if (!callCameFromEvent)
            {
                ChosenRune();
            }

        }
    }

    private void ChosenRune()
    {
        controller.SelectedRune = rune;
        controller.runeName.text = rune.ItemName;
        controller.runeDescription.text =   LocalizationKit.Instance[TextMarker.SpellbookButtonHoverType] + " - " + LocalizationKit.Instance[rune.RuneType] + "\n" +
    LocalizationKit.Instance[TextMarker.SpellbookSpellDescription] + "\n" + rune.Description;
    }




    public void OnBeginDrag(PointerEventData eventData)
    {
        // Reparenting to root and then back leaves the same parent but makes this the last
        // sibling, so it draws over its neighbours. Moving parent to root then draws the whole
        // group over the rest of the canvas.
        transform.SetParent(transform.root);
        transform.SetParent(parent);
        parent.SetParent(root);
        // World position, restored in OnEndDrag so the icon snaps back after a drop.
        startPosition = transform.position;
        controller.SelectedRune = this.rune;
        // With raycasts off, the drop targets under the dragged icon receive the pointer events.
        group.blocksRaycasts = false;

        PlayerActions.Instance.AddPausedAction(ControlActions.MenuReturn);
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        transform.position = startPosition;
        // Unity's event system calls OnDrop on the target before OnEndDrag, so a drop handler can
        // still read SelectedRune before it is cleared here.
        controller.SelectedRune = null;
        group.blocksRaycasts = true;


        parent.SetParent(grandParent);

        PlayerActions.Instance.RemovePausedAction(ControlActions.MenuReturn);
    }



}
