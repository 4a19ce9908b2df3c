using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ArchSpellSlot : SlotForSpell
{
    [SerializeField] internal ArchSpellItem spell;
    private Image slotIcon;
    

    private void Awake()
    {
        slotIcon = GetComponent<Image>();
    }

    /// <summary>
    /// Runs in Start, after every Awake; registers only when the parent has a SpellBarItem.
    /// </summary>
    private void Start()
    {
        SpellBarItem spellBarItem = transform.parent.GetComponent<SpellBarItem>();
        if (spellBarItem != null)
            spellBarItem.ArchSlot = this;
    }

    public void Init(SpellbookController controller, ArchSpellItem spell)
    {
        this.controller = controller;
        this.spell = spell;
        slotIcon.sprite = spell.Icon;
    }

    internal void ChangeSpellController()
    {
        controller.DragAndDrop.ChangeArchSpell(spell);
        // Read only after the swap call, so the icon and spell bar follow its result.
        spell = controller.SelectedArchSpell;
        slotIcon.sprite = spell.Icon;
        SpellbarManager.Instance.SpellBar.SetArchSpell(spell);
    }
}
