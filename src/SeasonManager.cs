/*
 * Keeps season progress and mirrors it into the SaveManager's active save. BeforeSaveGame writes
 * the three values as ints, and Load reads them back as seasons. Creation must run to set Instance
 * and subscribe both handlers, and it loads right away.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SeasonManager", menuName = "Save/SeasonManager", order = 1)]
public sealed class SeasonManager : SavableObject,ISetInstance
{
    [SerializeField, SaveField] int reachInSeason = 1;
    [SerializeField, SaveField] Season currentSeason = Season.Spring;
    [SerializeField, SaveField] Season lastChosenSeason = Season.Spring;
    public int ReachInSeason { get => reachInSeason; set => reachInSeason = value; }
    /// <summary>
    /// Values whose int is above 5 are ignored, so (Season)6 leaves the current season unchanged.
    /// </summary>
    public Season CurrentSeason { get => currentSeason; set { if ((int)value <= 5) currentSeason = value; } }
    public Season LastChosenSeason { get => lastChosenSeason; set => lastChosenSeason = value; }

    public static SeasonManager Instance { get; private set; }

    void Load()
    {
        // Without an active save, the serialized defaults stay as they are.
        if (RSingletonSO<SaveManager>.Instance.ActiveSave != null)
        {
            reachInSeason = RSingletonSO<SaveManager>.Instance.ActiveSave.ReachInSeason;
            currentSeason = (Season)RSingletonSO<SaveManager>.Instance.ActiveSave.CurrentSeason;
            lastChosenSeason = (Season)RSingletonSO<SaveManager>.Instance.ActiveSave.LastSeasonChosen;
        }
    }

    void BeforeSaveGame()
    {
        // Expects an active save to be set when saving begins.
        RSingletonSO<SaveManager>.Instance.ActiveSave.ReachInSeason = reachInSeason;
        RSingletonSO<SaveManager>.Instance.ActiveSave.CurrentSeason = (int)currentSeason;
        RSingletonSO<SaveManager>.Instance.ActiveSave.LastSeasonChosen = (int)lastChosenSeason;
    }

    public void Creation()
    {
        Instance = this;
        RSingletonSO<SaveManager>.Instance.BeforeSaving += BeforeSaveGame;
        RSingletonSO<SaveManager>.Instance.AfterLoading += Load;
        Load();
    }
}
