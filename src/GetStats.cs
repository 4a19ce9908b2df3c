/*
 * Stats page that pauses the game while open and fills its text fields with player figures.
 * OnEnable stops time, lets the menu and interact actions still fire while paused and blocks
 * dashing; OnDisable restores all three. Most Write methods append one value to the Text they are
 * given, so calling one twice appends twice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GetStats : MonoBehaviour
{
    private void OnEnable()
    {
        Time.timeScale = 0f;
        PlayerActions.Instance.AddPausedAction(ControlActions.ToggleMenu);
        PlayerActions.Instance.AddPausedAction(ControlActions.Interact);

        GameManager.Player.CanDash = false;
    }

    private void OnDisable()
    {
        // The page may close while the game stays paused; time runs again only once it is resumed.
        Time.timeScale = GameManager.Instance.Paused ? 0f : 1f;
        PlayerActions.Instance.RemovePausedAction(ControlActions.ToggleMenu);
        PlayerActions.Instance.RemovePausedAction(ControlActions.Interact);
        GameManager.Player.CanDash = true;
    }

    private void Update()
    {
        // Reads input even while paused. It unloads the page's scene, as Close does, which then
        // triggers OnDisable; the pause menu's Stats loads it again.
        if(PlayerActions.Instance.InputDownIgnorePause(ControlActions.MenuReturn))
        {
            SceneManager.UnloadSceneAsync("StatScreen");
        }
    }

    public void WriteStatsLevel(Text statsLevelInput)
    {
        statsLevelInput.text += " " + PlayerInfo.Instance.CurrentLvl.ToString();
    }
    public void WriteStatsKnowledge(Text statsKnowledgeInput)
    {
        // Shows current experience against the amount needed for the next level, for example
        // 40/100 when 40 points are held and the next level needs 100.
        statsKnowledgeInput.text += " " + PlayerInfo.Instance.CurrentExp + @"/" + PlayerInfo.Instance.ExpForLevel(PlayerInfo.Instance.CurrentLvl + 1);
    }
    public void WriteStatsHealth(Text statsHealthInput)
    {
        statsHealthInput.text += ": " + PlayerInfo.Instance.CurrentMaxHealth.ToString();
    }
    public void WriteStatsMana(Text statsManaInput)
    {
        statsManaInput.text += ": " + PlayerInfo.Instance.CurrentMaxMana.ToString();
    }
    public void WriteStatsPotion(Text statsPotionInput)
    {
        // Replaces the text with the localized template filled by four values: 30 × season − 1,
        // max health scaled by the health potion's ConsumeEffectPercentage / 100, 15 × season − 1,
        // and max mana scaled likewise. With a season value of 2 the first and third values are 59
        // and 29.
        statsPotionInput.text = string.Format(LocalizationKit.Instance[TextMarker.PotionStrengthDesc],
            (30 * (int)SeasonManager.Instance.CurrentSeason - 1).ToString(),
            ((PlayerInfo.Instance.CurrentMaxHealth * PlayerInfo.Instance.HealthPotion.ConsumeEffectPercentage) / 100).ToString(),
            (15 * (int)SeasonManager.Instance.CurrentSeason - 1).ToString(),
            ((PlayerInfo.Instance.CurrentMaxMana * PlayerInfo.Instance.ManaPotion.ConsumeEffectPercentage) / 100).ToString());
    }
    public void WriteStatsKills(Text statsKillsInput)
    {
        // Kills, deaths and gold come from the achievement tracker's stored counters, looked up by
        // key.
        statsKillsInput.text += " " + UnitySingleton<SteamAchievements>.Instance.GetState("EnemyDefeat");
    }
    public void WriteStatsDeath(Text statsDeathInput)
    {
        statsDeathInput.text += " " + UnitySingleton<SteamAchievements>.Instance.GetState("DeathCount");
    }
    public void WriteStatsGold(Text statsGoldInput)
    {
        statsGoldInput.text += " " + UnitySingleton<SteamAchievements>.Instance.GetState("GoldCount");
    }
}
