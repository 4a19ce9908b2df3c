/*
 * Describes a rune as a creatable shop asset. Beyond name, description, icon and price, it holds
 * an unlock flag, a rune type marker, the spell type and element it requires, and its RuneObject
 * prefab.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game data/Rune")]
public class Rune : ShopItem {
    /// <summary>
    /// Runes start unlocked and typed as DebuffRune unless the asset sets otherwise.
    /// </summary>
    [SerializeField, Space]
    private bool unlocked = true;
    [SerializeField]
    private TextMarker runeType = TextMarker.DebuffRune;
    [SerializeField, Space]
    private SpellType requiredType;
    [SerializeField]
    private SpellElement requiredElement;
    [SerializeField]
    private RuneObject runePrefab;

    public TextMarker RuneType {
        get {
            return runeType;
        }
    }

    public RuneObject RunePrefab {
        get {
            return runePrefab;
        }
    }

    public SpellType RequiredType {
        get {
            return requiredType;
        }
    }

    public SpellElement RequiredElement {
        get {
            return requiredElement;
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
