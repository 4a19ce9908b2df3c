/*
 * Holds the data for one challenge: localized texts, its season, the spell or arch spell it
 * unlocks, its waves and its boss settings. Text properties resolve TextMarker keys through
 * LocalizationKit on every read. Whether it is active and whether it counts as cleared are worked
 * out from SeasonManager and GameManager state when read, not stored. difficulty() builds a label
 * from the season and the player's current level.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game data/Challenge")]
public class Challenge : ScriptableObject {
    [SerializeField]
    private TextMarker challengeName;
    [SerializeField]
    private TextMarker challengeInfo;
    [SerializeField]
    private TextMarker weaknessInfo;
    [SerializeField]
    private Season season;
    /// <summary>
    /// Level handed to PlayerInfo.ExpBetweenLevels to size the XP reward in ExpGiving.
    /// </summary>
    [SerializeField]
    private int levelForXP;
    [SerializeField]
    private Spell spellToUnlock;
    [SerializeField]
    private ArchSpellItem archSpellToUnlock;
    [SerializeField]
    private int challengeId;
    [SerializeField]
    private Wave[] waves;
    /// <summary>
    /// Stored default for the cleared flag; readers go through HasBeenCleared, which can hide it.
    /// </summary>
    [SerializeField]
    private bool hasBeenCleared = false;
    [SerializeField]
    internal Sprite BossNpcImage;
    [SerializeField]
    internal bool IsBossChallenge = false;

    public Season Season {
        get {
            return season;
        }
    }
    public bool IsActive {
        get {
            return CheckifActive();
        }
    }
    public Spell SpellToUnlock {
        get {
            return spellToUnlock;
        }
    }
    /// <summary>
    /// Waves and ChallengeId can be replaced at runtime, which changes this asset instance for
    /// every holder of the reference.
    /// </summary>
    public Wave[] Waves {
        get {
            return waves;
        }

        set { waves = value; }
    }
    public ArchSpellItem ArchSpellToUnlock {
        get {
            return archSpellToUnlock;
        }
    }
    public int ChallengeId {
        get {
            return challengeId;
        }

        set { challengeId = value; }
    }

    /// <summary>
    /// Looked up anew through LocalizationKit on each read rather than cached.
    /// </summary>
    public string ChallengeName {
        get {
            return LocalizationKit.Instance[challengeName];
        }
    }

    public string ChallengeInfo {
        get {
            return LocalizationKit.Instance[challengeInfo];
        }
    }

    public string WeaknessInfo {
        get {
            return LocalizationKit.Instance[weaknessInfo];
        }
    }

    /// <summary>
    /// Reading gives false while NewGamePressed is set, hiding the stored flag. Writing always sets
    /// the stored flag, so a value written then shows once NewGamePressed is false.
    /// </summary>
    public bool HasBeenCleared {
        get {
            return NewGameControl();
        }
        set {
            hasBeenCleared = value;
        }
    }

    /// <summary>
    /// The reward is not stored: it is whatever ExpBetweenLevels returns for levelForXP at the time
    /// of reading.
    /// </summary>
    public int ExpGiving {
        get {
            return PlayerInfo.Instance.ExpBetweenLevels(levelForXP);
        }
    }
    public WaveController MakeWaveController() {
        return null;
    }

    bool CheckifActive() {
        // Active when season progress has reached this challenge's id, e.g. ReachInSeason 4
        // activates ids up to 4. It is also active when the current season's hash code is above
        // that of this challenge's season.
        if (SeasonManager.Instance.ReachInSeason >= challengeId || SeasonManager.Instance.CurrentSeason.GetHashCode() > season.GetHashCode()) {
            return true;
        }
        return false;
    }

    bool NewGameControl() {
        if (UnitySingleton<GameManager>.Instance.NewGamePressed) {
            return false;
        } 
        else {
            return hasBeenCleared;
        }
    }

    /// <summary>
    /// Builds a label from TextMarker enum member names, not localized text. Higher player levels
    /// give easier words in each season. For example, Summer at level 8 passes the first test,
    /// matches 7 to 9 and returns "Difficulty: Hard". Spring has two bands only: level 3 or below
    /// is Normal, above is Easy.
    /// </summary>
    public string difficulty() {

        string diff = "";
        switch (this.Season) {
            case Season.Spring:
                if (PlayerInfo.Instance.CurrentLvl <= 3) {
                    diff = TextMarker.Normal.ToString();
                }
                else {
                    diff = TextMarker.Easy.ToString();
                }
                break;
            case Season.Summer:
                if (PlayerInfo.Instance.CurrentLvl <= 6) {
                    diff = TextMarker.VeryHard.ToString();
                }
                else if (PlayerInfo.Instance.CurrentLvl >= 7 && PlayerInfo.Instance.CurrentLvl <= 9) {
                    diff = TextMarker.Hard.ToString();
                }
                else if (PlayerInfo.Instance.CurrentLvl >= 10 && PlayerInfo.Instance.CurrentLvl <= 12) {
                    diff = TextMarker.Normal.ToString();
                }
                else {
                    diff = TextMarker.Easy.ToString();
                }
                break;
            case Season.Fall:
                if (PlayerInfo.Instance.CurrentLvl <= 9) {
                    diff = TextMarker.VeryHard.ToString();
                }
                else if (PlayerInfo.Instance.CurrentLvl >= 10 && PlayerInfo.Instance.CurrentLvl <= 12) {
                    diff = TextMarker.Hard.ToString();
                }
                else if (PlayerInfo.Instance.CurrentLvl >= 13 && PlayerInfo.Instance.CurrentLvl <= 15) {
                    diff = TextMarker.Normal.ToString();
                }
                else {
                    diff = TextMarker.Easy.ToString();
                }
                break;
            case Season.Winter:
                if (PlayerInfo.Instance.CurrentLvl <= 17) {
                    diff = TextMarker.VeryHard.ToString();
                }
                else if (PlayerInfo.Instance.CurrentLvl >= 18 && PlayerInfo.Instance.CurrentLvl <= 22) {
                    diff = TextMarker.Hard.ToString();
                }
                else if (PlayerInfo.Instance.CurrentLvl >= 23 && PlayerInfo.Instance.CurrentLvl <= 26) {
                    diff = TextMarker.Normal.ToString();
                }
                else {
                    diff = TextMarker.Easy.ToString();
                }
                break;
            case Season.Blood:
                if (PlayerInfo.Instance.CurrentLvl <= 27) {
                    diff = TextMarker.VeryHard.ToString();
                }
                else if (PlayerInfo.Instance.CurrentLvl >= 28 && PlayerInfo.Instance.CurrentLvl <= 31) {
                    diff = TextMarker.Hard.ToString();
                }
                else if (PlayerInfo.Instance.CurrentLvl >= 32 && PlayerInfo.Instance.CurrentLvl <= 35) {
                    diff = TextMarker.Normal.ToString();
                }
                else {
                    diff = TextMarker.Easy.ToString();
                }
                break;
        }

        // A season with no case leaves diff unchanged, so nothing names a level after the colon.
        return TextMarker.Difficulty.ToString() + ": " + diff;
    }
}
