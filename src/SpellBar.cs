/*
 * Holds the player's equipped spell compositions in order, plus at most one optional arch spell.
 * Callers add, replace or remove slots by index, and clear everything at once with ClearAll.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

[System.Serializable]
public class SpellBar {
  /// <summary>
  /// List order is slot order. Index arguments refer to positions in this list, and an index out of
  /// range throws.
  /// </summary>
  [SerializeField] private List<SpellComposition> activeSpells = new List<SpellComposition>();
  [SerializeField, CanBeNull] private ArchSpellItem archSpell = null;

  public bool HasArchSpell => archSpell != null;

  public int SpellbarCount => activeSpells.Count;

  public ArchSpellItem ActiveArchSpell => archSpell;

  /// <summary>
  /// AsReadOnly wraps the live list rather than copying it, so later changes through this class
  /// show up in the returned collection.
  /// </summary>
  public ReadOnlyCollection<SpellComposition> ActiveSpells => activeSpells.AsReadOnly();

  public void AddActiveSpell(SpellComposition comp) {
    activeSpells.Add(comp);
  }

  /// <summary>
  /// Every later slot moves down one index.
  /// </summary>
  public void RemoveActiveSpellAt(int elementAt) => activeSpells.RemoveAt(elementAt);

  public void ChangeActiveSpellAt(int elementsAt, Spell spell) {
    // The new spell gets a fresh, empty rune array of RUNE_SLOT_COUNT, so runes from the replaced
    // composition are dropped.
    activeSpells[elementsAt] = new SpellComposition(spell, new Rune[SpellComposition.RUNE_SLOT_COUNT]);
  }

  public void SetArchSpell(ArchSpellItem archSpell) {
    this.archSpell = archSpell;
  }

  public void ClearAll() {
    activeSpells.Clear();
    archSpell = null;
  }

  public void RemoveArchSpell() => archSpell = null;
}
