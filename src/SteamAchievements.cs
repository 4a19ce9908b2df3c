/*
 * Reads and writes Steam achievements and integer stats through Steamworks, and every call first
 * checks the game manager's disable flag. A private test reads an achievement's unlocked state
 * into a shared field. The unlock and clear methods check that field right after calling the test,
 * so the test must run immediately before the check.
 */
using UnityEngine;
using Steamworks;

/// <summary>
/// Singleton wrapper over Steam user stats; every call is skipped when DisabledSteamForIxdetix is
/// set.
/// </summary>
public class SteamAchievements : UnitySingleton<SteamAchievements>
{
  /// <summary>
  /// Holds the last achievement state read by TestSteamAchiemvent; it is only meaningful right
  /// after that call.
  /// </summary>
  private bool unlockTest;

  public void UnlockSteamAchievement(string id)
  {
    if (!GameManager.Instance.DisabledSteamForIxdetix)
    {
      TestSteamAchiemvent(id);
      if (unlockTest)
      {
        return;
      }

      SteamUserStats.SetAchievement(id);
      SteamUserStats.StoreStats();
    }
  }

  /// <summary>
  /// Treats value as a delta: a stored 5 with value 3 becomes 8, and the result is then stored.
  /// </summary>
  public void UpdateStat(string statName, int value)
  {
    if (!GameManager.Instance.DisabledSteamForIxdetix)
    {
      int currentValue;
      SteamUserStats.GetStat(statName, out currentValue);
      SteamUserStats.SetStat(statName, value + currentValue);
      SteamUserStats.StoreStats();
    }
  }

  /// <summary>
  /// Returns 0 without touching Steam when Steam is disabled.
  /// </summary>
  public int GetState(string stateName)
  {
    int value = 0;
    if (!GameManager.Instance.DisabledSteamForIxdetix)
    {
      SteamUserStats.GetStat(stateName, out value);
    }

    return value;
  }

  public void DEBUG_LockSteamAchievement(string id)
  {
    if (!GameManager.Instance.DisabledSteamForIxdetix)
    {
      TestSteamAchiemvent(id);
      if (!unlockTest)
      {
        return;
      }

      SteamUserStats.ClearAchievement(id);
    }
  }

  public bool GetSteamAchievementStatus(string id)
  {
    return TestSteamAchiemvent(id);
  }

  public void ReconcileWithSavedProfile()
  {
  }

  private bool TestSteamAchiemvent(string id)
  {
    if (!GameManager.Instance.DisabledSteamForIxdetix)
    {
      SteamUserStats.GetAchievement(id, out unlockTest);
      return unlockTest;
    }
    else
    {
      return false;
    }
  }
}
