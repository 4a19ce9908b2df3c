/*
 * Represents one slot in an item list. Init shows the item's icon and rebinds the click handler.
 * Selecting or hovering the button spawns a tooltip, and deselecting or leaving removes it. An
 * item gets an ItemTooltip; an empty slot gets a text tooltip reading "Open" or "Locked",
 * depending on whether the button is interactable. Tooltips are parented to the canvas passed to
 * Init, so Init must run before the first select or hover.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
public class ItemButton : MonoBehaviour, ISelectHandler, IDeselectHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private Image itemIconImage;
    [SerializeField]
    private ItemTooltip itemTooltipPrefab;
    [SerializeField]
    private TextTooltip textTooltipPrefab;

    private Button button;
    private DescriptionItem item;
    /// <summary>
    /// The one tooltip this button tracks; CreateTooltip replaces it each time.
    /// </summary>
    private Tooltip activeTooltip;
    private Canvas tooltipTargetCanvas;

    public Button Button => button;

    private void Awake()
    {
        button = GetComponent<Button>();
    }

    public void Init(DescriptionItem i, UnityAction onClick, Canvas tooltipTargetCanvas)
    {
        item = i;
        this.tooltipTargetCanvas = tooltipTargetCanvas;
        if (i != null)
        {
            itemIconImage.enabled = true;
            itemIconImage.color = Color.white;
            itemIconImage.sprite = i.Icon;
        }
        else
        {
            itemIconImage.sprite = null;
        }
        // Both branches reach this check. A null item, or an item without an icon, leaves the
        // image fully transparent rather than disabled.
        if (itemIconImage.sprite == null)
        {
            itemIconImage.color = new Color(1, 1, 1, 0);
        }
        // Clearing listeners first stops a reused button from running handlers from earlier Init
        // calls.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(onClick);
    }

    public void OnSelect(BaseEventData eventData)
    {
        CreateTooltip();
    }

    public void OnDeselect(BaseEventData eventData)
    {
        RemoveTooltip();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        CreateTooltip();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        RemoveTooltip();
    }

    /// <summary>
    /// Every select or pointer enter removes the tracked tooltip and makes a new one, so at most one
    /// is shown.
    /// </summary>
    private void CreateTooltip()
    {
        RemoveTooltip();
        if (item != null)
        {
            ItemTooltip newTt = Instantiate(itemTooltipPrefab);
            newTt.Init(this.gameObject, item);
            activeTooltip = newTt;
        }
        else
        {
            if (button.interactable)
            {
                TextTooltip newTt = Instantiate(textTooltipPrefab);
                newTt.Init(this.gameObject, "Open");
                activeTooltip = newTt;
            }
            else
            {
                TextTooltip newTt = Instantiate(textTooltipPrefab);
                newTt.Init(this.gameObject, "Locked");
                activeTooltip = newTt;
            }
        }
        // Parenting to the given canvas with worldPositionStays false keeps the tooltip in that
        // canvas's space before it is moved onto the button.
        activeTooltip.transform.SetParent(tooltipTargetCanvas.transform, false);
        activeTooltip.transform.position = transform.position;
    }
    private void RemoveTooltip()
    {
        // The Unity check skips a tooltip that is already destroyed.
        if (activeTooltip)
        {
            Destroy(activeTooltip.gameObject);
        }
    }
}
