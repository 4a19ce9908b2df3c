/*
 * A spellbook entry that holds either a Spell or an ArchSpellItem. It can be dragged onto the
 * spell bar with a mouse or selected with a gamepad to show its details. Beginning a drag
 * registers the button as the controller's DragAndDrop source, lifts it above the UI and brightens
 * the bar slots it may fill: the slot with TargetSpellbarIndex 4 for arch spells, every other slot
 * for spells. Ending the drag restores position, parent and the half-transparent look of every bar
 * slot, and clears the controller's selections.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Image))]
public class SpellBookSpellButton : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, ISelectHandler
{

    [SerializeField]
    internal Spell spell;


    [SerializeField]
    internal ArchSpellItem archSpell;

    [SerializeField]
    private SpellbookController controller;

    private AddToButtonContainer button;

    private Transform root;


    private Transform parent;

    private CanvasGroup group;

    private Image spriteImage;

    private Transform grandParent;

    private Vector2 startPosition;

    private void Awake()
    {
        button = GetComponent<AddToButtonContainer>();
    }

    /// <summary>
    /// Callers pass one of spell or archSpell. If both are given, the icon comes from spell.
    /// </summary>
    public void Init(SpellbookController controller, Spell spell = null, ArchSpellItem archSpell = null)
    {
        root = transform.root;
        parent = transform.parent;

        grandParent = parent.parent;
        this.controller = controller;
        this.spell = spell;
        this.archSpell = archSpell;

        spriteImage = GetComponent<Image>();

        group = GetComponent<CanvasGroup>();

        // Unity's object truth test is false for null or destroyed assets.
        if (spell)
        {
            spriteImage.sprite = this.spell.Icon;
        }
        else if (archSpell)
        {
            spriteImage.sprite = this.archSpell.Icon;
        }
    }

    /// <summary>
    /// spriteImage is set only in Init, so Init must run before this call.
    /// </summary>
    public void ChangeSpell(Spell spell)
    {
        Debug.Log(gameObject.name);
        this.spell = spell;
        spriteImage.sprite = this.spell.Icon;
    }

    public void ChangeArchSpell(ArchSpellItem archSpell)
    {
        this.archSpell = archSpell;
        spriteImage.sprite = this.archSpell.Icon;
    }



    public void PointerEnter()
    {

    }

    public void PointerExit()
    {

    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        // Going to root and back makes this the last sibling under parent, so it draws over its
        // neighbours. Moving parent to root then lifts the whole group.
        transform.SetParent(transform.root);
        transform.SetParent(parent);

        startPosition = transform.position;

        controller.DragAndDrop = this;

        // With raycasts off, the bar slots under the pointer receive the drop.
        group.blocksRaycasts = false;

        parent.SetParent(root);

        PlayerActions.Instance.AddPausedAction(ControlActions.MenuReturn);


        // Spells may go into every bar slot except index 4. Example: with bar items at indices 0
        // to 4, items 0 to 3 go to full alpha and item 4 stays dim.
        if (spell)
        {
            for (int i = 0; i < controller.ui.spellBarItems.Count; i++)
            {
                if (controller.ui.spellBarItems[i].TargetSpellbarIndex == 4)
                    continue;

                var color = controller.ui.spellBarItems[i].spellImageRef.color;
                color.a = 1;
                controller.ui.spellBarItems[i].spellImageRef.color = color;
            }
            controller.CurrentlySelected = this.spell;
        }
        else if (archSpell)
        {
            // Expects exactly the slot with TargetSpellbarIndex 4 to exist. Only that slot is
            // brightened for an arch spell.
            var item = controller.ui.spellBarItems.Find(i => i.TargetSpellbarIndex == 4);
            var color = item.spellImageRef.color;
            color.a = 1;
            item.spellImageRef.color = color;
            controller.SelectedArchSpell = archSpell;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        transform.position = startPosition;

        group.blocksRaycasts = true;

        controller.CurrentlySelected = null;

        controller.SelectedArchSpell = null;

        // Clears the event system's selection so the dragged button does not stay selected after
        // the drop.
        eventData.selectedObject = null;

        parent.SetParent(grandParent);

        PlayerActions.Instance.RemovePausedAction(ControlActions.MenuReturn);


        // Resets every item, including index 4, to alpha 0.5, which undoes either branch of
        // OnBeginDrag.
        for (int i = 0; i < controller.ui.spellBarItems.Count; i++)
        {

            var color = controller.ui.spellBarItems[i].spellImageRef.color;
            color.a = 0.5f;
            controller.ui.spellBarItems[i].spellImageRef.color = color;
        }


    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = eventData.position;
    }

    /// <summary>
    /// Acts only on gamepad input. Selecting the button also makes it the DragAndDrop source, so a
    /// gamepad can place it without dragging. The description changes only while CanChangeText is
    /// true.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        if (controller != null && PlayerActions.Instance.InputCameFromGamePad)
        {
            controller.DragAndDrop = this;

            if (controller.CanChangeText)
            {
                if (this.spell != null)
                {
                    controller.SpellName.text = this.spell.ItemName;
                    controller.DescriptionText.text = this.spell.Description + "\n";
                    // A spell with no second element gets a single element line; otherwise the
                    // text shows primary and second element lines.
                    if (this.spell.SecondElement == SpellElement.None)
                    {
                        // SpellElement values are cast straight to TextMarker, so their numbers
                        // must line up with the matching localization entries.
                        controller.DescriptionText.text += LocalizationKit.Instance[TextMarker.SpellbookButtonHoverElement] + " - " + LocalizationKit.Instance[(TextMarker)this.spell.Element];
                    }
                    else
                    {
                        controller.DescriptionText.text += LocalizationKit.Instance[TextMarker.SpellBookButtonPrimaryElement] + " - " + LocalizationKit.Instance[(TextMarker)this.spell.Element];
                        controller.DescriptionText.text += "\n" + LocalizationKit.Instance[TextMarker.SpellbookButtonHoverSecondElement] + " - " + LocalizationKit.Instance[(TextMarker)this.spell.SecondElement];
                    }
                    // ToString follows the current culture. For any language other than English, a
                    // dot becomes a comma, so 1.5 shows as 1,5.
                    string channel = this.spell.SpellPrefab.ChannelingTime.ToString();
                    if(LocalizationKit.Instance.ChosenLanguage != Languages.SettingsEnglish)
                    {
                        channel = channel.Replace('.', ',');
                    }
                    controller.DescriptionText.text += "\n" + LocalizationKit.Instance[TextMarker.SpellbookButtonHoverType] + " - " + LocalizationKit.Instance[(TextMarker)this.spell.Type]
                        + "\n" + LocalizationKit.Instance[TextMarker.SpellbookButtonHoverResourceCost] + " " + this.spell.ResourceCost + " " + LocalizationKit.Instance[(TextMarker)this.spell.ResourceType] +
                        "\n" + LocalizationKit.Instance[TextMarker.SpellbookButtonHoverDamage] + " " + this.spell.SpellPrefab.Damage +
                        "\n" + LocalizationKit.Instance[TextMarker.SpellbookButtonHoverChannelingTime] + " " + channel;

                }
                else if (this.archSpell != null)
                {
                    controller.SpellName.text = this.archSpell.ItemName;
                    controller.DescriptionText.text = this.archSpell.Description;
                }
            }
        }
    }


}
