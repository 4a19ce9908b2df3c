/*
 * Describes a castable spell as a data asset and tracks the spell points put into it, which set
 * how many runes it may hold. Resource type and cost come from the matching stats, cached on first
 * use.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "Game data/Spell")]
public class Spell : DescriptionItem {
    [SerializeField, Space]
    private bool unlocked = true;
    [SerializeField, Space]
    private SpellType type;
    [SerializeField]
    private SpellElement element;
    [SerializeField]
    private SpellElement secondElement;
    [SerializeField]
    private SpellCasting spellTypeCast;
    [SerializeField]
    private SpellObject spellPrefab;
    [SaveField(CollectionMode.NoneCollection, false, 0, 0, false, null, null)]
    private int amountOfSpellPoints;

    [SerializeField]
    internal PoolableObject CastingIndicator;

    private SpellObjectStats stats;

    public SpellType Type {
        get {
            return type;
        }
    }

    public SpellElement Element {
        get {
            return element;
        }
    }

    public SpellObject SpellPrefab {
        get {
            return spellPrefab;
        }
    }

    public SpellElement SecondElement {
        get {
            return secondElement;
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

    public SpellCasting SpellTypeCast {
        get {
            return spellTypeCast;
        }
    }

    public ResourceType ResourceType {
        get {
            // Matches stats to this spell's prefab Spell, so AllSpellObjects must hold an entry
            // for it.
            if (stats == null) {
                stats = SpellInfoManager.Instance.AllSpellObjects.Find(s=>s.Spell == spellPrefab.Spell);
            }
            return stats.ResourceType;
        }
    }

    public int ResourceCost {
        get {
            if (stats == null) {
                stats = SpellInfoManager.Instance.AllSpellObjects.Find(s => s.Spell == spellPrefab.Spell);
            }
            return stats.ResourceCost;
        }
    }

    /// <summary>
    /// Divides points by three, rounds, caps at 3 and adds one, giving 1 to 4 runes. For example, 4
    /// points gives 1.33, rounds to 1 and returns 2, while 12 points gives 4, is capped to 3 and
    /// returns 4.
    /// </summary>
    public int AmountOfRunesAllowed() {
        int value = (int)Math.Round(amountOfSpellPoints / 3f, 0);
        if (value > 3) {
            value = 3;
        }
        return value + 1;
    }

    public void AddSpellPoints(int amount) {
        amountOfSpellPoints += amount;
        // Outside development the points come out of the player's pool; in development they cost
        // nothing.
        if (!UnitySingleton<GameManager>.Instance.InDevelopment) {
            PlayerInfo.Instance.SpellPoints -= amount;
        }
    }

    /// <summary>
    /// Clears the points spent on this spell without giving them back to the player.
    /// </summary>
    public void ResetSpellPoints() {
        amountOfSpellPoints = 0;
    }
}
