using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// Class that holds the description items of the game to be used at the player spellbook, when casting spells, mixing rune, etc.
/// </summary>
public class StaticData
{
    private DescriptionItem[]
        items;
    private Challenge[]
        challenges;

    /// <summary>
    /// List of Rune item descriptions.
    /// </summary>
    public ReadOnlyCollection<Rune> Runes
    {
        get { return new ReadOnlyCollection<Rune>(runes); }
    }


    public ReadOnlyCollection<ArchSpellItem> ArchSpells
    {
        get
        {
            return archSpells.AsReadOnly();
        }
    }

    /// <summary>
    /// List of all the Item descriptions.
    /// </summary>
    public ReadOnlyCollection<DescriptionItem> AllItems
    {
        get { return new ReadOnlyCollection<DescriptionItem>(items); }
    }

    /// <summary>
    /// List of Spell item descriptions.
    /// </summary>
    public ReadOnlyCollection<Spell> Spells
    {
        get { return new ReadOnlyCollection<Spell>(spells); }
    }

    /// <summary>
    /// List of Potion item descriptions.
    /// </summary>
    public ReadOnlyCollection<Potion> Potions
    {
        get { return new ReadOnlyCollection<Potion>(potions); }
    }



    /// <summary>
    /// List of Challenge item descriptions.
    /// </summary>
    public ReadOnlyCollection<Challenge> Challenges
    {
        get { return new ReadOnlyCollection<Challenge>(challenges); }
    }

    private List<Rune>
        runes = new List<Rune>();
    private List<Spell>
        spells = new List<Spell>();
    private List<ArchSpellItem>
        archSpells = new List<ArchSpellItem>();
    private List<Potion>
        potions = new List<Potion>();

    /// <summary>
    /// Loads all the items in the Items folder.
    /// </summary>
    public StaticData()
    {
        // Every item asset under the Items resources folder is loaded once, when this object is
        // built.
        items = UnityEngine.Resources.LoadAll<DescriptionItem>("Items");
        challenges = UnityEngine.Resources.LoadAll<Challenge>("Challenges");

        for (int i = 0; i < items.Length; i++)
        {
            // An item matching none of the four types stays only in AllItems.
            if (items[i] is Spell)
                spells.Add((Spell)items[i]);
            else if (items[i] is Rune)
                runes.Add((Rune)items[i]);
            else if (items[i] is ArchSpellItem)
                archSpells.Add((ArchSpellItem)items[i]);
            else if (items[i] is Potion)
                potions.Add((Potion)items[i]);
        }

        // Outside Expo mode everything starts locked and spell points are reset. Starting items
        // are unlocked afterwards through LockNeededItems.
        if (!UnitySingleton<GameManager>.Instance.Expo)
        {
            for (int i = 0; i < archSpells.Count; i++)
            {
                archSpells[i].Unlocked = false;
            }
            for (int i = 0; i < runes.Count; i++)
            {
                runes[i].Unlocked = false;
            }
            for (int i = 0; i < spells.Count; i++)
            {
                spells[i].Unlocked = false;
                spells[i].ResetSpellPoints();
            }
        }
    }

    /// <summary>
    /// Despite its name, this unlocks the spells and runes of the starting compositions. It has to
    /// run after the constructor, which locks them.
    /// </summary>
    public void LockNeededItems(SpellComposition[] startingSpells)
    {
        for (int i = 0; i < items.Length; i++)
        {
        }

        for (int j = 0; j < startingSpells.Length; j++)
        {
            if (startingSpells[j].Spell != null)
                startingSpells[j].Spell.Unlocked = true;

            // Runes returns a fresh read-only wrapper on every access. The Unlocked flag is set on
            // the shared rune asset.
            for (int i = 0; i < startingSpells[j].Runes.Count; i++)
            {
                if (startingSpells[j].Runes[i] != null)
                    startingSpells[j].Runes[i].Unlocked = true;
            }
        }
    }
}
