/*
 * Shows the spell upgrade button for the spell being edited and tells the controller the cost.
 * UpdateUpgrade hides the button for slots 4 and up, for spells already allowed 4 runes, and when
 * the player has too few spell points. Hovering shows the cost in a tooltip.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

[RequireComponent(typeof(Button))]
public class UpgradeButton : MonoBehaviour {

    [SerializeField]
    private TextTooltip texttoolTipPrefab;

    private int neededForLevel = 0;

    private TextTooltip tooltip;
    private SpellbookController controller;



    public void Init(SpellbookController controller)
    {
        this.controller = controller;
    }

    private void Start()
    {
        
    }

    internal void UpdateUpgrade()
    {

        // Only edited slots 0 to 3 are looked up in ActiveSpells; any other slot hides the button.
        if (controller.CurrentlyEditingSpell < 4)
        {
            gameObject.SetActive(true);

            var spellAtSlot = SpellbarManager.Instance.SpellBar.ActiveSpells.ElementAt<SpellComposition>(controller.CurrentlyEditingSpell);
            // The cost is one more than the current rune count: 1 costs 2, 2 costs 3, 3 costs 4.
            // Any other count leaves neededForLevel at its last value.
            int needed = spellAtSlot.Spell.AmountOfRunesAllowed();
            if (needed == 4)
            {
                gameObject.SetActive(false);
                controller.SpellPointsNeededForLevel = 0;
                return;
            }

            switch (needed)
            {
                case 1:
                    neededForLevel = 2;
                    break;
                case 2:
                    neededForLevel = 3;
                    break;
                case 3:
                    neededForLevel = 4;
                    break;
            }

            // SpellBookSpellRuneButton.OnUpgrade adds this amount to the spell.
            controller.SpellPointsNeededForLevel = neededForLevel;

            if (PlayerInfo.Instance.SpellPoints < neededForLevel)
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void OnPointerEnter()
    {
        // Unity's null check: true when no tooltip exists or it has been destroyed.
        if(tooltip == false)
        {
            tooltip = Instantiate(texttoolTipPrefab);
            // Shows the cost from the latest UpdateUpgrade.
            tooltip.Init(this.gameObject, "Costs: " + neededForLevel + " SP");
            tooltip.transform.SetParent(this.transform);
            tooltip.transform.position = this.transform.position + new Vector3(18f, 7f, 0f);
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
