using UnityEngine;
[System.Serializable]
[SaveClass]
public class SpellComp : CustomSaveBase
<SpellComp>
{
    [SerializeField] private string spellID;
    [SerializeField] private string[] runeIDS;
    public string SpellID
    {
        get {
            return spellID;
        }
    }
    public string[] RuneIDS
    {
        get
        {
            return runeIDS;
        }
    }
    /// <summary>
    /// Creates a spell comp from the current equipped spell in player progress.
    /// </summary>
    public SpellComp(SpellComposition comp)
    {
        // Only IDs are stored, so the saved form holds no references to spell or rune objects.
        spellID = comp.Spell.ID;
        // The array keeps one slot per rune slot, including empty ones, so rune positions survive
        // a save and load.
        runeIDS = new string[comp.Runes.Count];
        for (int i = 0; i < comp.Runes.Count; i++)
        {
            if(comp.Runes[i] != null)
            {
                runeIDS[i] = comp.Runes[i].ID;
            }
            else
            {
                runeIDS[i] = null;
            }
        }
    }

    /// <summary>
    /// Default constructor for load.
    /// </summary>
    public SpellComp()
    {
    }

    /// <summary>
    /// Construtor for conversion from old saves.
    /// </summary>
    public SpellComp(string spellID, string[] runeIDS)
    {
        this.spellID = spellID;
        this.runeIDS = runeIDS;
    }
}
