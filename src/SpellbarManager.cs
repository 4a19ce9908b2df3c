/*
 * Keeps the runtime spell bar and converts it to ID records and back. Before saving, the active
 * spells become SpellComp entries and the arch spell becomes its ID in the active save. Load and
 * LoadGameDone resolve those IDs against the GameManager.StaticData lists. Creation sets Instance,
 * subscribes the handlers and loads at once, and SavableObject.NewGame calls it after restoring
 * startingSpells.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SpellbarManager", menuName = "Save/SpellbarManager", order = 1)]
public class SpellbarManager : SavableObject,ISetInstance, IReactToLoadDone
{
    public const int SPELLBAR_SIZE = 4;

    [SerializeField] List<Spell> startingSpells;

    [SerializeField,SaveField(CollectionMode.NoneCollection, false, 0, 0, true)] ArchSpellItem startingArchSpell;

    [NonSerialized, SaveField(CollectionMode.Array, true)] SpellComp[] spellBarIDS;

    [NonSerialized] SpellBar spellbar = new SpellBar();

    public bool FireSameRune;

    public SpellBar SpellBar { get { return spellbar; } }
    public static SpellbarManager Instance { get; private set; }

    #region Cheats
    public void CheatSpells()
    {
        // Starts at index 1, so the first starting spell is skipped. Each spell gets SPELLBAR_SIZE
        // empty rune slots, so 5 starting spells add 4 spells.
        for (int i = 1; i < startingSpells.Count; i++)
        {
            spellbar.AddActiveSpell(new SpellComposition(startingSpells[i], new Rune[SPELLBAR_SIZE]));
        }
    }
    #endregion

    #region Save Management
    void BeforeSaveGame()
    {
        SavedData save = RSingletonSO<SaveManager>.Instance.ActiveSave;

        //Archspell.
        if (spellbar.HasArchSpell)
        {
            // Only reached when there is an arch spell; otherwise the save keeps its earlier
            // ArchSpellItem.
            save.ArchSpellItem = spellbar.ActiveArchSpell.ID;
        }

        //Spells.
        save.SpellComps.Clear();

        // The list is cleared above and refilled in bar order, so the saved positions match the
        // bar.
        for (int i = 0; i < spellbar.ActiveSpells.Count; i++)
        {
            save.SpellComps.Add(new SpellComp(spellbar.ActiveSpells[i]));
        }

    }

    void Load()
    {
        SavedData save = RSingletonSO<SaveManager>.Instance.ActiveSave;

        if (save != null)
        {
            // Cleared first so that loading replaces the bar's contents rather than appending to
            // them.
            spellbar.ClearAll();

            for (int i = 0; i < save.SpellComps.Count; i++)
            {
                Rune[] runes = new Rune[save.SpellComps[i].RuneIDS.Length];

                for (int j = 0; j < runes.Length; j++)
                {
                    // A null ID is an empty rune slot. An ID with no match in StaticData also
                    // yields null, since List.Find returns the default value.
                    if (save.SpellComps[i].RuneIDS[j] == null)
                    {
                        runes[j] = null;
                    }
                    else
                    {
                        runes[j] = GameManager.StaticData.Runes.Find(r => r.ID == save.SpellComps[i].RuneIDS[j]);
                    }
                }

                spellbar.AddActiveSpell(new SpellComposition(GameManager.StaticData.Spells.Find(s => s.ID == save.SpellComps[i].SpellID), runes));
            }

            spellbar.SetArchSpell(GameManager.StaticData.ArchSpells.Find(a => a.ID == save.ArchSpellItem));
        }
    }
    #endregion

    #region Gets
    public SpellComposition GetSpellbarSpell(int position)
    {
        // Out-of-range or empty positions return null; with 3 active spells, position 3 gives
        // null.
        if (position < 0 || position >= spellbar.ActiveSpells.Count || spellbar.ActiveSpells[position] == null)
            return null;

        return spellbar.ActiveSpells[position];
    }
    #endregion

    public void Creation()
    {
        Instance = this;
        RSingletonSO<SaveManager>.Instance.BeforeSaving += BeforeSaveGame;
        RSingletonSO<SaveManager>.Instance.AfterLoading += Load;
        Load();
    }

    public void LoadGameDone()
    {
        spellbar.ClearAll();

        // Mirrors Load but reads spellBarIDS, which must be set. It takes the arch spell from
        // startingArchSpell rather than from a saved ID.
        for (int i = 0; i < spellBarIDS.Length; i++)
        {
            Rune[] runes = new Rune[spellBarIDS[i].RuneIDS.Length];

            for (int j = 0; j < runes.Length; j++)
            {
                if (spellBarIDS[i].RuneIDS[j] == null)
                {
                    runes[j] = null;
                }
                else
                {
                    runes[j] = GameManager.StaticData.Runes.Find(r => r.ID == spellBarIDS[i].RuneIDS[j]);
                }
            }

            spellbar.AddActiveSpell(new SpellComposition(GameManager.StaticData.Spells.Find(s => s.ID == spellBarIDS[i].SpellID), runes));
        }

        spellbar.SetArchSpell(startingArchSpell);
    }
}
