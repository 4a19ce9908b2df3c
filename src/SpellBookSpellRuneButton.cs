/*
 * One rune slot of a spell on the spellbook page. Init compares this slot's index with the spell's
 * allowed rune count. A slot past that count is locked. A slot inside it either shows its fitted
 * rune or is open, and both open the rune menu for this index. The first locked slot returns an
 * Upgrade delegate, and each call of it unlocks the slot and hands back the delegate for the next
 * slot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Image))]
public class SpellBookSpellRuneButton : MonoBehaviour {

    [SerializeField]
    private Sprite locked;

    [SerializeField]
    private Sprite unlocked;

    [SerializeField]
    private TextTooltip texttoolTipPrefab;

    private Rune rune;
    private Spell spell;

    private int element;

    private Image image;
    private Button button;

    private TextTooltip tooltip;
    private SpellbookController controller;
    private List<SpellBookSpellRuneButton> runeButtons;
    /// <summary>
    /// Example: with AmountOfRunesAllowed 2, slots 0 and 1 are open or fitted. Slot 2 is locked and
    /// returns Upgrade(OnUpgrade). Slot 3 is locked and returns null. runeButtons must be indexed
    /// by element.
    /// </summary>
    internal Upgrade Init(SpellbookController controller, Spell spell, Rune rune, int element, List<SpellBookSpellRuneButton> runeButtons)
    {
        this.transform.localScale = Vector3.one;
        this.controller = controller;
        this.element = element;
        this.runeButtons = runeButtons;
        image = GetComponent<Image>();
        button = GetComponent<Button>();
        
        if (spell.AmountOfRunesAllowed() <= element)
        {
            Locked();
            if(spell.AmountOfRunesAllowed() == element)
            {
                return new Upgrade(OnUpgrade);
            }
        }
        else if (rune != null)
        {
            image.sprite = rune.Icon;
            button.onClick.AddListener(ToRuneMenu);

        }
        else
        {
            Open();
        }

        return null;

    }

    private void Open()
    {
        button.interactable = true;
        image.sprite = unlocked;

        // An open slot only leads to the rune menu while the controller reports FittingRunes.
        if (controller.FittingRunes)
        {
            button.onClick.AddListener(ToRuneMenu);
        }
    }

    private void Locked()
    {
        button.interactable = false;
        image.sprite = locked;
    }

    /// <summary>
    /// Adds the controller's SpellPointsNeededForLevel to the spell at the edited bar slot and
    /// opens this slot. It then returns the next slot's OnUpgrade so upgrades unlock slots in
    /// order. Slot 3 is the last slot and returns null.
    /// </summary>
    private Upgrade OnUpgrade()
    {
        var spellAtSlot = SpellbarManager.Instance.SpellBar.ActiveSpells.ElementAt<SpellComposition>(controller.CurrentlyEditingSpell);
        spellAtSlot.Spell.AddSpellPoints(controller.SpellPointsNeededForLevel);
        Open();

        if(element + 1 < 4)
        {
            return new Upgrade(runeButtons[element + 1].OnUpgrade);
        }
        return null;
    }

    private void ToRuneMenu()
    {

        controller.CurrentlyEditingRune = element;
        controller.ShowRunesMenu();
    }


    public void OnPointerEnter()
    {
        // The tooltip appears only on a usable slot while runes don't fit. The 18, 7 offset is in
        // world units and puts it beside the button.
        if (!tooltip && button.interactable && !controller.FittingRunes)
        {
            tooltip = Instantiate(texttoolTipPrefab);
            tooltip.Init(this.gameObject, "Unfitting runes");
            tooltip.transform.SetParent(this.transform);
            tooltip.transform.position = transform.position + new Vector3(18f, 7f, 0f);
            tooltip.transform.localScale = Vector3.one;

        }
    }

    public void OnPointerExit()
    {
        if (tooltip)
        {
            Destroy(tooltip.gameObject);
            tooltip = null;
        }
    }

}
