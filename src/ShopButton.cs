using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// represents a button for an item in the shop
/// </summary>
[RequireComponent(typeof(Button))]
public class ShopButton : MonoBehaviour
{
    /// <summary>
    /// shop item
    /// </summary>
    [SerializeField]
    ShopItem item;

    /// <summary>
    /// this spells cost button
    /// </summary>
    Button costButton;
    GameObject multiBuy;

    #region "Used so that images are not tempered with"
    string oldCost;
    string oldDesc;
    #endregion

    /// <summary>
    /// shop controller
    /// </summary>
    ShopController controller;


    /// <summary>
    /// sets needed properties
    /// </summary>
    /// <param name="item">the shop item representing this button</param>
    /// <param name="controller">shop controller</param>
    /// <param name="costButton">this spells cost button</param>
    public void Init(ShopItem item, ShopController controller, Button costButton, GameObject multiBuy)
    {
        this.item = item;
        this.controller = controller;
        this.costButton = costButton;
        this.multiBuy = multiBuy;
    }


    /// <summary>
    /// subscribes for onClick event
    /// </summary>
    void Start()
    {
        //add listener for on onClick
        GetComponent<Button>().onClick.AddListener(OnClick);
        // Icon and name are read in Start, so Init must already have been called before the first
        // frame.
        GetComponentInChildren<Image>().sprite = item.Icon;
        GetComponentInChildren<Text>().text = item.ItemName;
    }


    /// <summary>
    /// Event subscriber for onClick event
    /// </summary>
    public void OnClick()
    {
        //tell controller that this button is the current selected one
        controller.ContextButton = this;
        controller.CurrentItem = item;
        costButton.GetComponent<PurchaseButton>().InteractableTrue();
        controller.buttonGrid.SelectMax();
        multiBuy.GetComponent<Button>().interactable = true;
        // Only these exact item names get stock checks; any other item keeps both buttons enabled.
        if (item.ItemName == "Health Potion")
        {
            // From 94 potions the multi-buy button is disabled; single purchases still work until
            // the next limit.
            if (PlayerInfo.Instance.CurrentAmountOfHealthPots >= 94)
                multiBuy.GetComponent<Button>().interactable = false;
            
                // Health buying stops at 99, while the mana check below uses 98.
                if (PlayerInfo.Instance.CurrentAmountOfHealthPots >= 99)
                costButton.interactable = false;
        }
        if (item.ItemName == "Mana Potion")
        {
            if (PlayerInfo.Instance.CurrentAmountOfManaPots >= 94)
                multiBuy.GetComponent<Button>().interactable = false;
            
                if (PlayerInfo.Instance.CurrentAmountOfManaPots >= 98)
                costButton.interactable = false;
        }
        // Stores the clicked item's texts so that later hovers do not lose them as the values to
        // fall back to.
        oldDesc = LocalizationKit.Instance[TextMarker.SpellbookSpellDescription] + "\n" + item.Description;
        oldCost = LocalizationKit.Instance[TextMarker.ShopCost] + " " + item.CostInShop;
    }


    /// <summary>
    /// Event subscriber for onHover event
    /// </summary>
    public void OnHover()
    {
        if(item != null)
        {
            // With buying disabled the current texts are not saved, so oldDesc and oldCost keep
            // the selected item's values.
            if(!costButton.interactable)
            {
                controller.tooltipText.text = LocalizationKit.Instance[TextMarker.SpellbookSpellDescription] + "\n" + item.Description;

                controller.costText.text = LocalizationKit.Instance[TextMarker.ShopCost] + " " + item.CostInShop;
            }
            else
            {
                // Saves whatever is shown before overwriting it with the hovered item's
                // description and cost.
                oldDesc = controller.tooltipText.text;
                oldCost = controller.costText.text;

                controller.tooltipText.text = LocalizationKit.Instance[TextMarker.SpellbookSpellDescription] + "\n" + item.Description;

                controller.costText.text = LocalizationKit.Instance[TextMarker.ShopCost] + " " + item.CostInShop;
            }
        }
        
    }


    /// <summary>
    /// Event subscriber for onExit event
    /// </summary>
    public void StopHover()
    {
    }
}
