/*
 * Holds one save slot's progress as private SerializeField fields, which JsonUtility writes and
 * reads. Public properties expose each field for getting and setting. Each field's initializer
 * gives the starting values a fresh save begins with. The constructor stores the SaveManager
 * singleton in a non-serialized field, so that reference never ends up in saved JSON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class SavedData
{
    /// <summary>
    /// NonSerialized keeps this reference out of the JSON; it is set only in the constructor.
    /// </summary>
    [NonSerialized]
    private readonly SaveManager saveManager;
    [SerializeField]
    private int _saveID;
    /// <summary>
    /// A new save starts with one rune ID already unlocked.
    /// </summary>
    [SerializeField]
    private List<string> _unlockedRunes = new List<string> { "689c5890-9afa-4d40-94e9-216b6a005a3c" };
    /// <summary>
    /// -1 is the starting value before any ending is recorded.
    /// </summary>
    [SerializeField]
    private int _ending = -1;
    [SerializeField]
    private bool _permaDeath;
    /// <summary>
    /// Level, season values and both potion counts start at 1 rather than 0.
    /// </summary>
    [SerializeField]
    private int _currentLevel = 1;
    [SerializeField]
    private int _currentGold;
    [SerializeField]
    private int _spellPoints;
    [SerializeField]
    private int _currentXp;
    [SerializeField]
    private int _currentAmountOfManaPots = 1;
    [SerializeField]
    private int _currentAmountOfHealthPots = 1;
    [SerializeField]
    private bool _spellBookIsConnected;
    /// <summary>
    /// A new save starts with one spell unlocked, and _spellComps below uses the same ID.
    /// </summary>
    [SerializeField]
    private List<string> _unlockedSpells = new List<string> { "87de13ae-3d62-4afc-833a-754c4971c5bc" };
    [SerializeField]
    private List<string> _unlockedArchSpells = new List<string>();
    [SerializeField]
    private int _reachInSeason = 1;
    [SerializeField]
    private int _currentSeason = 1;
    [SerializeField]
    private int _lastSeasonChosen = 1;
    [SerializeField]
    private string _archSpellItem = "";
    [SerializeField]
    private List<string> _spellBarIDS = new List<string> { };
    [SerializeField]
    private List<ItemEntry> _itemEntries = new List<ItemEntry>();
    [SerializeField]
    private List<BossEntry> _checkOnBosses = new List<BossEntry>();
    [SerializeField]
    private bool _alreadyDied = false;
    [SerializeField]
    private bool _castNonFireSpell = false;
    [SerializeField]
    private bool _creditSeen = false;
    [SerializeField]
    private int _timePlayed = 0;
    /// <summary>
    /// The starting composition pairs that first spell with four slots, all empty as null.
    /// </summary>
    [SerializeField]
    private List<SpellComp> _spellComps = new List<SpellComp> { new SpellComp("87de13ae-3d62-4afc-833a-754c4971c5bc", new string[4] { null, null, null, null }) };
    [SerializeField]
    private bool _xpBoostMode = false;

    /// <summary>
    /// The list properties hand out the stored list itself, so callers who add or remove items
    /// change the save directly, and a setter replaces the whole list.
    /// </summary>
    public List<SpellComp> SpellComps { get => _spellComps; set => _spellComps = value; }
    public int SaveID { get => _saveID; set => _saveID = value; }
    public bool AlreadyDied { get => _alreadyDied; set => _alreadyDied = value; }
    public bool CastNonFireSpell { get => _castNonFireSpell; set => _castNonFireSpell = value; }

    public bool CreditSeen { get => _creditSeen; set => _creditSeen = value; }

    public List<string> UnlockedRunes { get => _unlockedRunes; set => _unlockedRunes = value; }
    public int Ending { get => _ending; set => _ending = value; }
    public bool PermaDeath { get => _permaDeath; set => _permaDeath = value; }
    public int CurrentLevel { get => _currentLevel; set => _currentLevel = value; }
    public int CurrentGold { get => _currentGold; set => _currentGold = value; }
    public int SpellPoints { get => _spellPoints; set => _spellPoints = value; }
    public int CurrentXp { get => _currentXp; set => _currentXp = value; }
    public int CurrentAmountOfManaPots { get => _currentAmountOfManaPots; set => _currentAmountOfManaPots = value; }
    public int CurrentAmountOfHealthPots { get => _currentAmountOfHealthPots; set => _currentAmountOfHealthPots = value; }
    public bool SpellBookIsConnected { get => _spellBookIsConnected; set => _spellBookIsConnected = value; }
    public List<string> UnlockedSpells { get => _unlockedSpells; set => _unlockedSpells = value; }
    public List<string> UnlockedArchSpells { get => _unlockedArchSpells; set => _unlockedArchSpells = value; }
    public int ReachInSeason { get => _reachInSeason; set => _reachInSeason = value; }
    public int CurrentSeason { get => _currentSeason; set => _currentSeason = value; }
    public int LastSeasonChosen { get => _lastSeasonChosen; set => _lastSeasonChosen = value; }
    public string ArchSpellItem { get => _archSpellItem; set => _archSpellItem = value; }
    public List<string> SpellBarIDS { get => _spellBarIDS; set => _spellBarIDS = value; }
    public List<ItemEntry> ItemEntries { get => _itemEntries; set => _itemEntries = value; }
    public List<BossEntry> CheckOnBosses { get => _checkOnBosses; set => _checkOnBosses = value; }
    public int TimePlayed { get => _timePlayed; set => _timePlayed = value; }
    public bool XpBoostMode { get => _xpBoostMode; set => _xpBoostMode = value; }
    /// <summary>
    /// Reads SaveManager.Instance whenever an instance is built, including for each save in a list
    /// being loaded.
    /// </summary>
    public SavedData()
    {
        saveManager = SaveManager.Instance;
    }


    public void ExportToIni(IniDataWrapper wrapper)
    {
    }

    public static void ImportFromIni(IniDataWrapper wrapper)
    {
    }

    /// <summary>
    /// Gives compact, unencrypted JSON of this one save without the wrapper, unlike
    /// JsonDataWrapper.ToJson.
    /// </summary>
    public override String ToString()
    {
        return JsonUtility.ToJson(this);
    }
}
