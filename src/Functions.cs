/*
 * Saved progress asset that records which items have been taken in each scene and the fate of each
 * boss. Creation publishes the singleton, hooks the save manager so that the entries are written
 * before each save and reloaded after each load, and then loads them immediately. The other
 * methods read or flip these flags by scene, item or boss name. Looking up a pickup also re-checks
 * two achievements. Creation must run before Instance is used; each further call adds the handlers
 * again.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "Functions", menuName = "Save/Functions", order = 1)]
public class Functions : SavableObject, ISetInstance
{
    public static Functions Instance { get; private set; }
    [SerializeField, SaveField(CollectionMode.Array)] ItemEntry[] itemEntries;
    [SerializeField, SaveField(CollectionMode.Array)] BossEntry[] checkOnBosses;
    public void Creation()
    {
        Instance = this;
        SaveManager.Instance.BeforeSaving += BeforeSaveGame;
        SaveManager.Instance.AfterLoading += Load;
        Load();
    }

    public void ResetEntries()
    {
        for (int i = 0; i < itemEntries.Length; i++)
        {
            itemEntries[i].Value = false;
        }
        for (int i = 0; i < checkOnBosses.Length; i++)
        {
            checkOnBosses[i].Dead = false;
            checkOnBosses[i].Set = false;
        }
    }

    /// <summary>
    /// Returns the first entry matching both scene and item, or false when none matches; the
    /// achievement checks run on every call.
    /// </summary>
    public bool HasBeenPickedUp(string sceneName, string item)
    {
        bool retVal = false;
        for (int i = 0; i < itemEntries.Length; i++)
        {
            if (itemEntries[i].Scene == sceneName && itemEntries[i].Item == item)
            {
                retVal = itemEntries[i].Value;
                break;
            }
        }
        CheckIfPickedUpAllAchievement();
        CheckIfAllBreakableisBreaked();
        return retVal;
    }

    /// <summary>
    /// Marks every matching entry, not just the first one, and does not start a save.
    /// </summary>
    public void UpdateItem(string sceneName, string item)
    {
        for (int i = 0; i < itemEntries.Length; i++)
        {
            if (itemEntries[i].Scene == sceneName && itemEntries[i].Item == item)
            {
                itemEntries[i].Value = true;
            }
        }
    }

    public bool CheckIfGoodOrEvilChoice(string boss)
    {
        for (int i = 0; i < checkOnBosses.Length; i++)
        {
            if (checkOnBosses[i].BossName == boss)
            {
                return checkOnBosses[i].Set;
            }
        }
        return false;
    }
    /// <summary>
    /// Only the first choice for a boss is kept: once Set is true, later calls change nothing. The
    /// first choice also starts a save.
    /// </summary>
    public void GoodOrEvilChoice(bool dead, string boss)
    {
        for (int i = 0; i < checkOnBosses.Length; i++)
        {
            if (checkOnBosses[i].BossName == boss)
            {
                if (checkOnBosses[i].Set)
                {
                    break;
                }
                else
                {
                    checkOnBosses[i].Dead = dead;
                    checkOnBosses[i].Set = true;
                    SaveManager.Instance.StartSave();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// When several entries share the name, the last one's Dead flag wins; an unknown boss gives
    /// false.
    /// </summary>
    public bool CheckIfBossIsDead(string boss)
    {
        if (!checkOnBosses.Any(b => b.BossName == boss))
        {
            return false;
        }
        bool retVal = false;
        for (int i = 0; i < checkOnBosses.Length; i++)
        {
            if (checkOnBosses[i].BossName == boss)
            {
                retVal = checkOnBosses[i].Dead;
            }
        }
        return retVal;
    }

    public int CountHowManyDeadBosses()
    {
        int retVal = 0;
        for (int i = 0; i < checkOnBosses.Length; i++)
        {
            if (checkOnBosses[i].Dead)
            {
                retVal++;
            }
        }
        return retVal;
    }

    /// <summary>
    /// Pick-up entries survive the season reset; every other kind of entry is cleared.
    /// </summary>
    public void ResetDatabaseAfterEverySeason()
    {
        for (int i = 0; i < itemEntries.Length; i++)
        {
            if (itemEntries[i].Behaviour != ItemBehaviour.PickUp)
            {
                itemEntries[i].Value = false;
            }
        }
    }

    private void CheckIfPickedUpAllAchievement()
    {
        // Fires when no PickUp entry is still false, which includes the case where no PickUp
        // entries exist at all.
        if(itemEntries.Where(i => i.Behaviour == ItemBehaviour.PickUp && i.Value == false).Count() <= 0)
        {
            SteamAchievements.Instance.UnlockSteamAchievement("ACH_Ready");
        }
    }
    private void CheckIfAllBreakableisBreaked()
    {
        if(itemEntries.Where(i => i.Behaviour == ItemBehaviour.Breakable && i.Value == false).Count() <= 0)
        {
            SteamAchievements.Instance.UnlockSteamAchievement("ACH_Legend");
        }
    }

    void Load()
    {
        var save = SaveManager.Instance.ActiveSave;
        // A missing save, or one with no item entries, leaves the asset's own serialized arrays in
        // place, including the boss entries.
        if (save != null && save.ItemEntries.Count > 0)
        {
            itemEntries = new ItemEntry[save.ItemEntries.Count];
            checkOnBosses = new BossEntry[save.CheckOnBosses.Count];
            for (int i = 0; i < itemEntries.Length; i++)
            {
                // The arrays hold the results of Clone rather than the save's own entries.
                itemEntries[i] = save.ItemEntries[i].Clone();
            }
            for (int i = 0; i < checkOnBosses.Length; i++)
            {
                checkOnBosses[i] = save.CheckOnBosses[i].Clone();
            }
        }
    }
    void BeforeSaveGame()
    {
        var save = SaveManager.Instance.ActiveSave;
        // The save lists are emptied first, so they end up mirroring these arrays exactly.
        save.ItemEntries.Clear();
        save.CheckOnBosses.Clear();
        for (int i = 0; i < itemEntries.Length; i++)
        {
            save.ItemEntries.Add(itemEntries[i].Clone());
        }
        for (int i = 0; i < checkOnBosses.Length; i++)
        {
            save.CheckOnBosses.Add(checkOnBosses[i].Clone());
        }
    }

}
