using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

/// <summary>
/// Composition of a Spell. This represents the Spell together with the runes placed in it.
/// </summary>
[Serializable]
public class SpellComposition
{
    /// <summary>
    /// The amount of rune slots in a Spell. 
    /// If a former Spell has more Rune Slots than another and we want to cast it then the excess will be ignored.
    /// </summary>
    public const int RUNE_SLOT_COUNT = 4;

    // The Spell this composition represents
    [SerializeField]
    private Spell spell = null;
    /// <summary>
    /// The Spell this composition represents.
    /// </summary>
    public Spell Spell { get { return spell; } }

    // The runes in the RUNE_SLOT_COUNT slots of the spell
    [SerializeField]
    private Rune[] runes = new Rune[RUNE_SLOT_COUNT];
    /// <summary>
    /// The runes in the RUNE_SLOT_COUNT slots of the spell.
    /// </summary>
    public ReadOnlyCollection<Rune> Runes { get { return new ReadOnlyCollection<Rune>(runes); } }

    /// <summary>
    /// Get if all the slots in the spell are of the same rune.
    /// </summary>
    public bool FourOfSameRune { get { return runes.Length == RUNE_SLOT_COUNT && runes.Distinct().Count() == 1; } }

    /// <summary>
    /// Creats a new spell composition.
    /// </summary>
    /// <param name="spell">The Spell</param>
    /// <param name="runes">The runes placed in the Spell.</param>
    public SpellComposition(Spell spell, Rune[] runes)
    {
        this.spell = spell;
        // Copies at most RUNE_SLOT_COUNT runes. A longer array is cut off and a shorter one leaves
        // the remaining slots null. Example: 6 runes in gives slots 0 to 3, and 2 runes in leaves
        // slots 2 and 3 null.
        for (int i = 0; i < runes.Length && i < this.runes.Length; i++)
            this.runes[i] = runes[i];
    }
    /// <summary>
    /// Checks if the Spell in this composition is unlocked.
    /// If the spell is null nothing happens.
    /// If the spell is locked, Spell & the Runes are cleared. A locked Spell with Runes is confusing for the player and 
    /// can give problems if the next scene is not a location where this composition is returned to the Spellbook
    /// </summary>
    public void CheckIfSpellUnlocked()
    {

        if (spell != null && !spell.Unlocked)
        {
            Debug.Log("The spell: " + spell.ItemName + " is locked");
            spell = null;
            for (int i = 0; i < runes.Length; i++)
            {
                runes[i] = null;
            }
        }
    }
    /// <summary>
    /// Checks if the Runes in the composition are unlocked.
    /// </summary>
    public void CheckRunesUnlocked()
    {
        for (int i = 0; i < runes.Length; i++)
        {
            if (runes[i] == null)
                continue;
            if (!runes[i].Unlocked)
            {
                Debug.Log("The rune: " + runes[i].ItemName + " is locked");
                runes[i] = null;
            }
        }

    }

    /// <summary>
    /// Performs an overwrite of the spell.
    /// </summary>
    /// <param name="newSpell">The new spell to store.</param>
    public void SetSpell(Spell newSpell)
    {
        spell = newSpell;
    }

    /// <summary>
    /// Performs a overwrite of one of the Runes.
    /// </summary>
    /// <param name="slot">The slot the Rune has to be placed at.</param>
    /// <param name="newRune">The Rune and which will be the new value for the slot.</param>
    /// <exception cref="IndexOutOfRangeException">The given slot is invalid and out of range.</exception>
    public void SetRune(int slot, Rune newRune)
    {
        if (slot < 0 || slot >= runes.Length)
            throw new IndexOutOfRangeException("Slot needs to be between 0 and " + (RUNE_SLOT_COUNT - 1) + "!");

        runes[slot] = newRune;
    }

    /// <summary>
    /// Spawns the spell of this composition from the UnityObjectPool together with its runes.
    /// </summary>
    /// <returns>Reference of the runes and spell for this composition.</returns>
    public SpellObject PrewarmSpellObject()
    {
        // Needs a non-null spell; a cleared composition fails here. The object is kept across
        // scene loads.
        SpellObject spellObjectToReturn = UnityObjectPool.Spawn(spell.SpellPrefab, true, true);
        GameObject.DontDestroyOnLoad(spellObjectToReturn.gameObject);
        List<Rune> currentRunes = new List<Rune>();
        // One RuneObject is made per distinct rune, not per slot. Duplicates are reported through
        // OtherRunesForCombination instead.
        foreach (Rune rune in runes)
        {
            if (rune == null || currentRunes.Contains(rune))
                continue;
            currentRunes.Add(rune);
            RuneObject runeObject = GameObject.Instantiate(rune.RunePrefab);
            runeObject.transform.SetParent(spellObjectToReturn.transform);
            runeObject.Init(spellObjectToReturn, OtherRunesForCombination(rune));
        }
        return spellObjectToReturn;
    }

    /// <summary>
    /// Spawns spell with creationParams.
    /// </summary>
    /// <param name="creationParams">Params for initalizing spell.</param>
    /// <returns>Reference to spell that's been spawned.</returns>
    public SpellObject CreateSpellObject(SpellCreationParams creationParams)
    {
        // Adds to any RuneAmount already set on the params, so passing the same params in twice
        // counts the runes twice.
        for (int i = 0; i < runes.Length; i++)
        {
            if (runes[i] != null)
                creationParams.RuneAmount++;
        }
        bool newSpell;
        SpellObject spellObjectToReturn = UnityObjectPool.Spawn(spell.SpellPrefab, true, out newSpell);
        GameObject.DontDestroyOnLoad(spellObjectToReturn.gameObject);
        spellObjectToReturn.transform.position = creationParams.Position;
        spellObjectToReturn.Init(creationParams);
        // Rune objects are attached only to a freshly made spell. A reused one (newSpell is the
        // pool's respawned flag) keeps those it got when it was made or prewarmed.
        if (!newSpell)
        {
            List<Rune> currentRunes = new List<Rune>();
            foreach (Rune rune in runes)
            {
                if (rune == null || currentRunes.Contains(rune))
                    continue;
                currentRunes.Add(rune);
                RuneObject runeObject = GameObject.Instantiate(rune.RunePrefab);
                runeObject.transform.SetParent(spellObjectToReturn.transform);
                runeObject.Init(spellObjectToReturn, OtherRunesForCombination(rune));
            }
        }
        return spellObjectToReturn;
    }

    /// <summary>
    /// Finds the amount of times the Rune is used in other places within the runes array.
    /// </summary>
    /// <param name="original">The Rune to find other sources for.</param>
    /// <returns>The amount of times the rune is used in other places within the runes array.</returns>
    private int OtherRunesForCombination(Rune original)
    {
        // Starts at -1 so the rune's own slot is not counted. Example: the same rune in all 4
        // slots gives 3, and a single occurrence gives 0.
        int otherAmount = -1;
        for (int i = 0; i < runes.Length; i++)
        {
            if (runes[i] == original)
                ++otherAmount;
        }
        return otherAmount;
    }

    /// <summary>
    /// Gets the amount of Runes currently equiped in the Spell.
    /// </summary>
    /// <returns>The amount of Rune slots currently filled with Runes.</returns>
    public int GetRuneCount()
    {
        int amount = 0;
        for (int i = 0; i < runes.Length; i++)
        {
            if (runes[i] != null)
                amount++;
        }
        return amount;
    }

    /// <summary>
    /// Gets the index in the array of the first non-filled Rune slot.
    /// </summary>
    /// <returns>The index in the array of the first non-filled Rune slot.</returns>
    public int GetOpenRuneSlot()
    {
        // Returns -1 when every slot is filled.
        return Array.IndexOf(runes, null);
    }

}
