using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// in this script you can change the spells ingame on the spell bar by dragging and dropping 
/// the spells you want onto the place you want them to be
/// </summary>
[RequireComponent(typeof(Image))]
public class SpellSlot : SlotForSpell, IDropHandler
{
    /// <summary>
    /// which spell is active in this slot
    /// </summary>
    [SerializeField]
    internal Spell spell;
    /// <summary>
    /// image of the spell
    /// </summary>
    private Image slotIcon;


    /// <summary>
    /// Index of this slot's spell in the active spell list. It is -1 if the spell is not in that
    /// list.
    /// </summary>
    private int spellBarValue;

    private void Awake()
    {
        slotIcon = GetComponent<Image>();
    }

    public void Init(SpellbookController controller, Spell spell)
    {
        this.controller = controller;
        this.spell = spell;
        slotIcon.sprite = spell.Icon;
        // Depends on SpellbarManager's spell bar already holding the active spells when Init is
        // called.
        spellBarValue = SpellbarManager.Instance.SpellBar.ActiveSpells.IndexOf(SpellbarManager.Instance.SpellBar.ActiveSpells.Find(s => s.Spell == spell));
  }

    private void Start()
    {
        var c = transform.parent.GetComponent<SpellBarItem>();
        if (c != null)
        {
            c.MySlot = this;

        }
    }

    /// <summary>
    /// A drop only counts while a spell is selected, a drag is in progress and the spells menu is
    /// shown.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
      

        //if we are dragging a spell and this slot does contain a spell
        if (controller.CurrentlySelected != null && controller.DragAndDrop != null && controller.spellsMenu.activeSelf)
        {
            //place is the currently selected spell
            controller.DragAndDrop.ChangeSpell(spell);
            //change this slots spell to be the active spell
            spell = controller.CurrentlySelected;
            //update the slot icon
            slotIcon.sprite = spell.Icon;

            // Keeps the spell bar data in step with the icon. spellBarValue is fixed at Init, so
            // the bar position stays the same after the swap.
            SpellbarManager.Instance.SpellBar.ChangeActiveSpellAt(spellBarValue, spell);
        }

    }

    public void SelectSpell()
    {
        controller.CurrentlySelected = spell;
        controller.CurrentlyEditingSpell = spellBarValue;
    }

    public void ChangeSpellController()
    {
        // If we are dragging a spell this will be the spell we shall swap with. A drag that has ended leaves
        // DragAndDrop set but no spell selected.
        if (controller.DragAndDrop != null && controller.CurrentlySelected != null)
        {
            // The spell we are dragging.
            controller.DragAndDrop.ChangeSpell(spell);
            // The spell this slot has.
            spell = controller.CurrentlySelected;
            // Updating the slot icon.
            slotIcon.sprite = spell.Icon;
            // Hide the dragging spell.
            YIsDown.Active.gameObject.SetActive(false);

            SpellbarManager.Instance.SpellBar.ChangeActiveSpellAt(spellBarValue, spell);
        }
    }
}
