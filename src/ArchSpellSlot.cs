/*
 * A drop target that shows one arch spell's icon. On Start it registers itself with a SpellBarItem
 * on its parent, if there is one. A valid drop swaps in the controller's selected arch spell and
 * pushes it to the spell bar.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ArchSpellSlot : SlotForSpell, IDropHandler
{
    [SerializeField] internal ArchSpellItem spell;
    private Image slotIcon;
    

    private void Awake()
    {
        slotIcon = GetComponent<Image>();
    }

    private void Start()
    {
        SpellBarItem spellBarItem = transform.parent.GetComponent<SpellBarItem>();
        if (spellBarItem != null)
            spellBarItem.ArchSlot = this;
    }

    /// <summary>
    /// Needs Awake to have cached the Image first.
    /// </summary>
    public void Init(SpellbookController controller, ArchSpellItem spell)
    {
        this.controller = controller;
        this.spell = spell;
        slotIcon.sprite = spell.Icon;
    }

    /// <summary>
    /// A drop only counts while an arch spell is dragged on the spells menu.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        if (controller.SelectedArchSpell != null && controller.DragAndDrop != null && controller.spellsMenu.activeSelf)
        {
            ChangeSpellController();
        }
    }

    internal void ChangeSpellController()
    {
        // Runs before the field is overwritten, so ChangeArchSpell receives the slot's previous
        // spell.
        controller.DragAndDrop.ChangeArchSpell(spell);
        spell = controller.SelectedArchSpell;
        slotIcon.sprite = spell.Icon;
        SpellbarManager.Instance.SpellBar.SetArchSpell(spell);
    }
}
