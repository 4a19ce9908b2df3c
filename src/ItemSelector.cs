/*
 * Shows a one-shot popup with one ItemButton per item, optionally led by an empty slot. It reports
 * the first click through ItemSelected and then destroys itself. While the popup exists,
 * CanvasGroups on objects tagged DisableOnPopup are made non-interactable. They are turned back on
 * when an item is picked and again in OnDestroy. Init must run before Start so the first button
 * exists to receive selection.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Carries the picked item, which is null when the empty slot was chosen.
/// </summary>
public class ItemSelectedArgs : EventArgs
{
    public DescriptionItem Item { get; private set; }

    public ItemSelectedArgs(DescriptionItem item)
    {
        this.Item = item;
    }
}

public class ItemSelector : MonoBehaviour
{
    [SerializeField]
    private ItemButton itemButtonPrefab;

    /// <summary>
    /// Set on the first click, so later clicks that arrive before the popup is gone raise nothing.
    /// </summary>
    private bool used = false;
    private ItemButton firstButton;

    public event EventHandler<ItemSelectedArgs> ItemSelected;
    public void Init(DescriptionItem[] itemsToShow, bool showNullItem, Canvas tooltipTargetCanvas)
    {
        bool first = true;
        if (showNullItem)
        {
            // Prepending null puts the empty slot first, so it receives the initial selection; for
            // example {A, B} becomes {null, A, B}.
            itemsToShow = new DescriptionItem[] { null }.Concat(itemsToShow).ToArray();
        }
        foreach (var item in itemsToShow)
        {
            // The click lambda captures thisItem, which is the item this particular button
            // reports.
            var thisItem = item;
            ItemButton ib = Instantiate(itemButtonPrefab);
            ib.transform.SetParent(transform, false);
            ib.Init(thisItem, () =>
            {
                if (!used)
                {
                    ItemSelected?.Invoke(this, new ItemSelectedArgs(thisItem));
                    used = true;
                    ReenableCanvasGroups();
                    Destroy(this.gameObject);
                }
            },
            tooltipTargetCanvas);
            if (first)
            {
                firstButton = ib;
                first = false;
            }
        }
    }

    private void Start()
    {
        if (firstButton)
        {
            // Gives the first button focus so gamepad navigation starts there.
            EventSystem.current.SetSelectedGameObject(firstButton.gameObject);
        }
        foreach (var obj in GameObject.FindGameObjectsWithTag("DisableOnPopup"))
        {
            var cg = obj.GetComponent<CanvasGroup>();
            if (cg)
            {
                cg.interactable = false;
            }
        }
    }

    private void ReenableCanvasGroups()
    {
        foreach (var obj in GameObject.FindGameObjectsWithTag("DisableOnPopup"))
        {
            var cg = obj.GetComponent<CanvasGroup>();
            if (cg)
            {
                cg.interactable = true;
            }
        }
    }

    private void OnDestroy()
    {
        foreach (var obj in GameObject.FindGameObjectsWithTag("DisableOnPopup"))
        {
            var cg = obj.GetComponent<CanvasGroup>();
            if (cg)
            {
                cg.interactable = true;
            }
        }
    }

}
