using UnityEngine;

// Enforces that all GameObjects that have this component on will try and add {@link Interactable} component because it requires one.
[DisallowMultipleComponent]
[RequireComponent(typeof(Interactable))]
public class InteractIndicator : MonoBehaviour
{
    /// <summary>
    /// the text to be displayed
    /// </summary>
    [SerializeField]
    private TextMarker indicatorMark;

    /// <summary>
    /// how high above the interactable the text will sit
    /// </summary>
    [SerializeField]
    private float indicatorOffset = 1.8f;

    /// <summary>
    /// the floating text shown above the interactable
    /// </summary>
    private ItemTextControl itemText;

    /// <summary>
    /// the object that is interactable
    /// </summary>
    private Interactable interactable;

    /// <summary>
    /// checks to see if indicator is open
    /// </summary>
    internal bool Open;

    /// <summary>
    /// component added by <see cref="Interactable"/>
    /// </summary>
    internal InteractableMaster Master;

    /// <summary>
    /// gets the interface component and sets up event subscribing
    /// </summary>
    private void Awake()
    {
        // Subscribing in Awake means that whenever the interactable goes inactive or loses its
        // condition, the prompt hides.
        interactable = GetComponent<Interactable>();
        interactable.Indicator = this;
        interactable.OnNotActive += StopIndicating;
        interactable.OnNotConditionMet += StopIndicating;

        Master = transform.root.GetComponent<InteractableMaster>();
    }

    /// <summary>
    /// Main method to trigger the indicator
    /// </summary>
    public void Indicate()
    {
        // Registration happens before the check below because AddInteract decides whether this
        // interactable is the active one.
        Master.AddInteract(interactable);

        // The shared prompt is taken only by the nearest interactable and only if this one does
        // not already hold it.
        if (itemText == null && interactable.Active)
        {
            Open = true;
            itemText = Master.InteractIndication;
            itemText.Init(transform, indicatorMark, indicatorOffset);
            itemText.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// turns off the iintercat meter
    /// </summary>
    public void StopIndicating()
    {
        // Remove from FlyingText
        Master.RemoveInteract(interactable);

        // Only the indicator that holds the shared prompt hides it and resets the cursor.
        if (itemText != null)
        {
            Open = false;
            GameManager.Cursor.SetCursor(CursorStyle.Normal);
            itemText.gameObject.SetActive(false);
            itemText = null;
        }
    }
}
