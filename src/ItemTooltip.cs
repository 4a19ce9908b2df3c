/*
 * Fills a tooltip with an item's icon, name and description, then adds lines for the item's kind.
 * For a Spell it looks up matching stats to append damage and resource cost, and writes the type
 * and colored elements into the info field. For a Rune it writes the required type, or the colored
 * required element when no type is required.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemTooltip : Tooltip
{
    [SerializeField]
    private Image iconImage;
    [SerializeField]
    private Text nameField;
    [SerializeField]
    private Text descriptionField;
    [SerializeField]
    private Text infoField;

    public void Init(GameObject owner, DescriptionItem itemToShow)
    {
        // owner is declared on Tooltip.
        this.owner = owner;

        this.iconImage.sprite = itemToShow.Icon;
        this.nameField.text = itemToShow.ItemName;
        this.descriptionField.text = itemToShow.Description;

        if (itemToShow is Spell)
        {
            Spell spell = (Spell)itemToShow;
            var soStats = SpellInfoManager.Instance.AllSpellObjects.Find(so => so.Spell == spell.SpellPrefab.Spell);
            if (soStats != null)
            {
                // Shown damage is the stat's enemy damage plus the player's current level; for
                // example, 12 at level 3 shows "Damage 15".
                descriptionField.text += $"\nDamage {soStats.EnemyDamage + PlayerInfo.Instance.CurrentLvl}" +
                    $"\nResource {soStats.ResourceType} cost {soStats.ResourceCost}";
                // The element name is wrapped in a rich-text color tag using the element's color.
                infoField.text = $"{spell.Type} - <color=\"{Utils.GetColorForElement(spell.Element)}\">{spell.Element}</color>";
            }

            // The second element is appended to whatever info text is already present, whether or
            // not stats were found.
            if (spell.SecondElement != SpellElement.None)
            {
                infoField.text += $"/<color=\"{Utils.GetColorForElement(spell.SecondElement)}\">{spell.SecondElement}</color>";
            }
        }
        if (itemToShow is Rune)
        {
            Rune rune = (Rune)itemToShow;
            if (rune.RequiredType != SpellType.None)
            {
                // When a type is required, only the type is shown and the element is ignored.
                infoField.text = $"{rune.RequiredType} ";
            }
            else
            {
                infoField.text = $"<color=\"{Utils.GetColorForElement(rune.RequiredElement)}\">{rune.RequiredElement}</color>";
            }
        }
    }
}
