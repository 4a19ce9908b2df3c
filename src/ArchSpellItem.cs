/*
 * Describes an arch spell as a creatable data asset, adding an unlock flag, an element and the
 * ArchSpell prefab to the localized name, description and icon of DescriptionItem.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game data/ArchSpell" )]
public class ArchSpellItem : DescriptionItem {
    [SerializeField, Space]
    private bool unlocked;
    [SerializeField]
    private SpellElement element;
    [SerializeField]
    private ArchSpell spellPrefab;

    public SpellElement Element {
        get {
            return element;
        }
    }

    public ArchSpell SpellPrefab {
        get {
            return spellPrefab;
        }
    }

    public bool Unlocked {
        get {
            return unlocked;
        }
        set {
            unlocked = value;
        }
    }
}
