/*
 * Drives the challenge-complete reward panel and applies its rewards. Update waits for the panel
 * to become active and then runs a one-time setup: it freezes the player, decides whether this was
 * a new challenge, and checks whether the experience reaches the next level. It then reveals the
 * panel in steps: challenge name, experience line, learned spell, close button. Each step waits
 * until the text before it is at least half opaque. GetRewardUI unlocks the reward spell, grants
 * achievements, advances season progress and adds experience, using the newChallenge flag that
 * Update's setup sets. ClosePanel releases the player and signals the reward door through
 * GameManager.
 */
using DarkTonic.MasterAudio;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RewardController : MonoBehaviour
{
    [SerializeField]
    private GameObject rewardPanel, closeButton;
    [SerializeField]
    private UISlide slide;
    [SerializeField]
    private Text challengeComplete, challengeNameText, expGained, spellName;
    [SerializeField]
    private Image spellImage;

    /// <summary>
    /// Index of the next reveal step. It advances only when the previous element's alpha reaches
    /// 0.5, so one step can last many frames. It stops at 3 in the four-step sequences and at 2 in
    /// the three-step one, where the close button is shown.
    /// </summary>
    [SerializeField]
    private int fadeInCounter;
    /// <summary>
    /// Becomes true after the one-time setup in Update. While it stays true, the setup is skipped
    /// and only the reveal steps run each frame.
    /// </summary>
    [SerializeField]
    private bool activeFadeIn;
    private bool showCloseButton;
    /// <summary>
    /// Both flags are computed during Update's setup. newChallenge picks the reveal sequence and
    /// also decides in GetRewardUI whether season progress advances, so GetRewardUI depends on that
    /// setup frame having run.
    /// </summary>
    [SerializeField]
    private bool newChallenge, levelUp;

    private void Update()
    {
        // Setup runs in the first frame the panel is active; setting activeFadeIn at the end keeps
        // it from repeating.
        if (rewardPanel.activeSelf && !activeFadeIn)
        {
            // A challenge counts as new when it is the next one to reach in the current season,
            // e.g. ChallengeId 3 with ReachInSeason 3 in the same season. The two checks below
            // force it true after the credits have been seen if any spell remains locked, or if
            // any arch spell remains locked and an arch reward spell is set.
            newChallenge = UnitySingleton<GameManager>.Instance.ActiveChallenge.ChallengeId == SeasonManager.Instance.ReachInSeason && UnitySingleton<GameManager>.Instance.ActiveChallenge.Season == SeasonManager.Instance.CurrentSeason;
            if (PlayerInfo.Instance.CreditSeen)
            {
                if (GameManager.StaticData.Spells.Where(x => !x.Unlocked).Count<Spell>() != 0)
                {
                    newChallenge = true;
                }
            }
            if (PlayerInfo.Instance.CreditSeen)
            {
                if (GameManager.StaticData.ArchSpells.Where(x => !x.Unlocked).Count<ArchSpellItem>() != 0 && UnitySingleton<GameManager>.Instance.ArchRewardSpell != null)
                {
                    newChallenge = true;
                }
            }
            Debug.Log("new challenge" + newChallenge);
            Debug.Log("Creditseen" + PlayerInfo.Instance.CreditSeen);
            Debug.Log(GameManager.StaticData.Spells.Where(x => !x.Unlocked).Count<Spell>());
            // The player is held with an infinite immobile timer and the immobile state.
            // ClosePanel undoes this by zeroing the timer and switching back to the default state.
            GameManager.Player.ImmobileTimer = Mathf.Infinity;
            GameManager.Player.Stop();
            GameManager.Player.MachineInstance.ChangeState(PlayerImmobile.Instance, GameManager.Player);
            MasterAudio.PlaySound("Challenge_Complete");
            // True when this challenge's experience alone meets the amount needed for the next
            // level, e.g. 120 against 100. It only chooses which label is shown, not how much
            // experience is granted.
            levelUp = UnitySingleton<GameManager>.Instance.ChallengeExp >= PlayerInfo.Instance.ExpForNextLevel;
            activeFadeIn = true;
        }

        // Runs the full four-step reveal for a new challenge in any season except Blood. Otherwise
        // the branches below choose between a four-step reveal and a three-step reveal without a
        // spell. The four-step one is used when, after the credits were seen, a spell or arch
        // spell can still be unlocked.
        if (activeFadeIn && newChallenge && UnitySingleton<GameManager>.Instance.ActiveChallenge.Season != Season.Blood)
        {
            switch (fadeInCounter)
            {
                case 0:
                    if (challengeComplete.color.a < 0.5f) break;
                    fadeInCounter++;
                    challengeNameText.text = LocalizationKit.Instance[TextMarker.RewardChallenge] + " - " + UnitySingleton<GameManager>.Instance.PickedChallengeName;
                    challengeNameText.gameObject.SetActive(true);
                    break;
                case 1:
                    if (challengeNameText.color.a < 0.5f) break;
                    fadeInCounter++;
                    if (levelUp)
                    {
                        WriteXPRewardToText(expGained, UnitySingleton<GameManager>.Instance.ChallengeExp, LocalizationKit.Instance[TextMarker.RewardLevelUp], newChallenge);
                    }
                    else
                    {
                        WriteXPRewardToText(expGained, UnitySingleton<GameManager>.Instance.ChallengeExp, LocalizationKit.Instance[TextMarker.RewardEXPGained], newChallenge);
                    }
                    expGained.gameObject.SetActive(true);
                    break;
                case 2:
                    if (expGained.color.a < 0.5f) break;
                    MasterAudio.PlaySound("Spell_Unlocked");
                    fadeInCounter++;
                    // Challenge ID 5 shows the arch reward spell instead of the regular reward
                    // spell. Both texts give the name and then the description on a second line.
                    if (UnitySingleton<GameManager>.Instance.PickedChallengeID != 5)
                    {
                        spellName.text = LocalizationKit.Instance[TextMarker.RewardSpellLearned] + " - " + UnitySingleton<GameManager>.Instance.RewardSpell.ItemName + "\n" + UnitySingleton<GameManager>.Instance.RewardSpell.Description;
                        spellImage.sprite = UnitySingleton<GameManager>.Instance.RewardSpell.Icon;
                    }
                    else
                    {
                        spellName.text = LocalizationKit.Instance[TextMarker.RewardArchSpellLearned] + " - " + UnitySingleton<GameManager>.Instance.ArchRewardSpell.ItemName + "\n" + UnitySingleton<GameManager>.Instance.ArchRewardSpell.Description;
                        spellImage.sprite = UnitySingleton<GameManager>.Instance.ArchRewardSpell.Icon;
                    }
                    spellName.gameObject.SetActive(true);
                    spellImage.gameObject.SetActive(true);
                    break;
                case 3:
                    if (spellName.color.a < 0.5f) break;
                    // The counter is not advanced here, so this case repeats every frame and keeps
                    // setting the close button active.
                    closeButton.SetActive(true); break;
            }
        }
        else if (activeFadeIn)
        {
            // After the credits, a reveal with a spell step is used when any spell is still locked
            // and a reward spell is set. The return keeps the arch spell check and the three-step
            // sequence below from also running in the same frame.
            if (PlayerInfo.Instance.CreditSeen)
            {
                if (GameManager.StaticData.Spells.Where(x => !x.Unlocked).Count<Spell>() != 0 && UnitySingleton<GameManager>.Instance.RewardSpell != null)
                {
                    switch (fadeInCounter)
                    {
                        case 0:
                            if (challengeComplete.color.a < 0.5f) break;
                            fadeInCounter++;
                            challengeNameText.text = LocalizationKit.Instance[TextMarker.RewardChallenge] + " - " + UnitySingleton<GameManager>.Instance.PickedChallengeName;
                            challengeNameText.gameObject.SetActive(true);
                            break;
                        case 1:
                            if (challengeNameText.color.a < 0.5f) break;
                            fadeInCounter++;
                            if (levelUp)
                            {
                                WriteXPRewardToText(expGained, UnitySingleton<GameManager>.Instance.ChallengeExp, LocalizationKit.Instance[TextMarker.RewardLevelUp], newChallenge);
                            }
                            else
                            {
                                WriteXPRewardToText(expGained, UnitySingleton<GameManager>.Instance.ChallengeExp, LocalizationKit.Instance[TextMarker.RewardEXPGained], newChallenge);
                            }
                            expGained.gameObject.SetActive(true);
                            break;
                        case 2:
                            if (expGained.color.a < 0.5f) break;
                            MasterAudio.PlaySound("Spell_Unlocked");
                            fadeInCounter++;
                            if (UnitySingleton<GameManager>.Instance.PickedChallengeID != 5)
                            {
                                spellName.text = LocalizationKit.Instance[TextMarker.RewardSpellLearned] + " - " + UnitySingleton<GameManager>.Instance.RewardSpell.ItemName + "\n" + UnitySingleton<GameManager>.Instance.RewardSpell.Description;
                                spellImage.sprite = UnitySingleton<GameManager>.Instance.RewardSpell.Icon;
                            }
                            else
                            {
                                spellName.text = LocalizationKit.Instance[TextMarker.RewardArchSpellLearned] + " - " + UnitySingleton<GameManager>.Instance.ArchRewardSpell.ItemName + "\n" + UnitySingleton<GameManager>.Instance.ArchRewardSpell.Description;
                                spellImage.sprite = UnitySingleton<GameManager>.Instance.ArchRewardSpell.Icon;
                            }
                            spellName.gameObject.SetActive(true);
                            spellImage.gameObject.SetActive(true);
                            break;
                        case 3:
                            if (spellName.color.a < 0.5f) break;
                            closeButton.SetActive(true); break;
                    }
                    return;
                }
            }
            if (PlayerInfo.Instance.CreditSeen)
            {
                // Reached only when the spell branch above did not apply. This is the same
                // four-step reveal, chosen when an arch spell is still locked and an arch reward
                // spell is set.
                if (GameManager.StaticData.ArchSpells.Where(x => !x.Unlocked).Count<ArchSpellItem>() != 0 && UnitySingleton<GameManager>.Instance.ArchRewardSpell != null)
                {
                    switch (fadeInCounter)
                    {
                        case 0:
                            if (challengeComplete.color.a < 0.5f) break;
                            fadeInCounter++;
                            challengeNameText.text = LocalizationKit.Instance[TextMarker.RewardChallenge] + " - " + UnitySingleton<GameManager>.Instance.PickedChallengeName;
                            challengeNameText.gameObject.SetActive(true);
                            break;
                        case 1:
                            if (challengeNameText.color.a < 0.5f) break;
                            fadeInCounter++;
                            if (levelUp)
                            {
                                WriteXPRewardToText(expGained, UnitySingleton<GameManager>.Instance.ChallengeExp, LocalizationKit.Instance[TextMarker.RewardLevelUp], newChallenge);
                            }
                            else
                            {
                                WriteXPRewardToText(expGained, UnitySingleton<GameManager>.Instance.ChallengeExp, LocalizationKit.Instance[TextMarker.RewardEXPGained],newChallenge);
                            }
                            expGained.gameObject.SetActive(true);
                            break;
                        case 2:
                            if (expGained.color.a < 0.5f) break;
                            MasterAudio.PlaySound("Spell_Unlocked");
                            fadeInCounter++;
                            if (UnitySingleton<GameManager>.Instance.PickedChallengeID != 5)
                            {
                                spellName.text = LocalizationKit.Instance[TextMarker.RewardSpellLearned] + " - " + UnitySingleton<GameManager>.Instance.RewardSpell.ItemName + "\n" + UnitySingleton<GameManager>.Instance.RewardSpell.Description;
                                spellImage.sprite = UnitySingleton<GameManager>.Instance.RewardSpell.Icon;
                            }
                            else
                            {
                                spellName.text = LocalizationKit.Instance[TextMarker.RewardArchSpellLearned] + " - " + UnitySingleton<GameManager>.Instance.ArchRewardSpell.ItemName + "\n" + UnitySingleton<GameManager>.Instance.ArchRewardSpell.Description;
                                spellImage.sprite = UnitySingleton<GameManager>.Instance.ArchRewardSpell.Icon;
                            }
                            spellName.gameObject.SetActive(true);
                            spellImage.gameObject.SetActive(true);
                            break;
                        case 3:
                            if (spellName.color.a < 0.5f) break;
                            closeButton.SetActive(true); break;
                    }
                    return;
                }
            }
            // No spell step here: the close button follows once the experience line is visible.
            switch (fadeInCounter)
            {
                case 0:
                    if (challengeComplete.color.a < 0.5f) break;
                    fadeInCounter++;
                    // Here the prefix and the challenge name are joined by a single space, not the
                    // dash used in the four-step sequences.
                    challengeNameText.text = LocalizationKit.Instance[TextMarker.RewardChallenge] + " " + UnitySingleton<GameManager>.Instance.PickedChallengeName;
                    challengeNameText.gameObject.SetActive(true);
                    break;
                case 1:
                    if (challengeNameText.color.a < 0.5f) break;
                    fadeInCounter++;
                    if (levelUp)
                    {
                        WriteXPRewardToText(expGained, UnitySingleton<GameManager>.Instance.ChallengeExp, LocalizationKit.Instance[TextMarker.RewardLevelUp], newChallenge);
                    }
                    else
                    {
                        WriteXPRewardToText(expGained, UnitySingleton<GameManager>.Instance.ChallengeExp, LocalizationKit.Instance[TextMarker.RewardEXPGained], newChallenge);
                    }
                    expGained.gameObject.SetActive(true);
                    break;
                case 2:
                    if (expGained.color.a < 0.5f) break;
                    closeButton.SetActive(true);
                    break;
            }
        }
    }

    /// <summary>
    /// Writes the experience amount followed by the label. In XP boost mode the shown amount is
    /// four times xp, e.g. 50 is shown as 200. GetRewardUI passes the unmultiplied ChallengeExp to
    /// GainXP.
    /// </summary>
    private void WriteXPRewardToText(Text uiText, int xp, string text,bool newChallenge)
    {
        if (RSingletonSO<SaveManager>.Instance.ActiveSave.XpBoostMode)
        {
            uiText.text = ((xp * 4) + " " + text);
        }
        else
        {
            uiText.text = (xp + " " + text);
        }
    }

    /// <summary>
    /// Applies the rewards for the finished challenge. It reads newChallenge, so it relies on
    /// Update's setup having run first. It also hides the close button before doing anything else.
    /// </summary>
    public void GetRewardUI()
    {
        closeButton.SetActive(false);
        // Element achievements need an equipped arch spell whose element matches all four counted
        // active spells. The chain stops at the first element that matches, e.g. four Fire spells
        // with a Fire arch spell are checked only against the Fire achievement.
        if (SpellbarManager.Instance.SpellBar.ActiveArchSpell != null)
        {
            if (SpellbarManager.Instance.SpellBar.ActiveSpells.
           Count(x => x.Spell.Element == SpellElement.Fire) == 4 &&
           SpellbarManager.Instance.SpellBar.ActiveArchSpell.Element == SpellElement.Fire)
            {
                UnitySingleton<SteamAchievements>.Instance.UnlockSteamAchievement("ACh_Firebug");
            }
            else if (SpellbarManager.Instance.SpellBar.ActiveSpells.
            Count(x => x.Spell.Element == SpellElement.Earth) == 4 &&
            SpellbarManager.Instance.SpellBar.ActiveArchSpell.Element == SpellElement.Earth)
            {
                UnitySingleton<SteamAchievements>.Instance.UnlockSteamAchievement("ACH_Ent");
            }
            else if (SpellbarManager.Instance.SpellBar.ActiveSpells.
            Count(x => x.Spell.Element == SpellElement.Arcane) == 4 &&
            SpellbarManager.Instance.SpellBar.ActiveArchSpell.Element == SpellElement.Arcane)
            {
                UnitySingleton<SteamAchievements>.Instance.UnlockSteamAchievement("ACH_Arcania");
            }
            else if (SpellbarManager.Instance.SpellBar.ActiveSpells.
            Count(x => x.Spell.Element == SpellElement.Blood) == 4 &&
            SpellbarManager.Instance.SpellBar.ActiveArchSpell.Element == SpellElement.Blood)
            {
            }
            else if (SpellbarManager.Instance.SpellBar.ActiveSpells.
            Count(x => x.Spell.Element == SpellElement.Frost) == 4 &&
            SpellbarManager.Instance.SpellBar.ActiveArchSpell.Element == SpellElement.Frost)
            {
                UnitySingleton<SteamAchievements>.Instance.UnlockSteamAchievement("ACH_Cold");
            }
        }
        Debug.Log("CreditSeen rewardUI" + PlayerInfo.Instance.CreditSeen);
        Debug.Log(GameManager.StaticData.Spells.Where(x => !x.Unlocked).Count<Spell>() != 0);
        // After the credits, the regular reward spell is unlocked if any spell is still locked and
        // one is set. Only otherwise is the arch reward spell tried, under the same kind of check
        // on arch spells.
        if (PlayerInfo.Instance.CreditSeen)
        {
            if (GameManager.StaticData.Spells.Where(x => !x.Unlocked).Count<Spell>() != 0 && UnitySingleton<GameManager>.Instance.RewardSpell!=null)
            {
                PlayerInfo.Instance.UnlockSpell(UnitySingleton<GameManager>.Instance.RewardSpell, false);
            }
            else
            {
                if (PlayerInfo.Instance.CreditSeen)
                {
                    if (GameManager.StaticData.ArchSpells.Where(x => !x.Unlocked).Count<ArchSpellItem>() != 0 && UnitySingleton<GameManager>.Instance.ArchRewardSpell!=null)
                    {
                        Debug.Log("Archspell" +
                            GameManager.StaticData.ArchSpells.Where(x => !x.Unlocked).Count<ArchSpellItem>());
                        PlayerInfo.Instance.UnlockArchSpell(UnitySingleton<GameManager>.Instance.ArchRewardSpell, false);
                    }
                }
            }
        }

        // When no spell and no arch spell is left locked, both completion achievements are
        // granted. This check runs on every call, after the unlock step above.
        if (GameManager.StaticData.Spells.Where(x => !x.Unlocked).Count<Spell>() == 0)
        {
            if (GameManager.StaticData.ArchSpells.Where(x => !x.Unlocked).Count<ArchSpellItem>() == 0)
            {
                UnitySingleton<SteamAchievements>.Instance.UnlockSteamAchievement("ACH_Darker");
                UnitySingleton<SteamAchievements>.Instance.UnlockSteamAchievement("ACH_Future");
            }
        }
        // Season progress moves only for a new challenge. Experience is granted on both paths,
        // once before each return.
        if (newChallenge)
        {
            SeasonManager.Instance.ReachInSeason++;
            // Reaching 6 completes a season. In Blood the value is held at 5 instead of rolling
            // over, and the finishing achievements are checked; Immortal, for example, is granted
            // only if the player never died.
            if (SeasonManager.Instance.CurrentSeason == Season.Blood && SeasonManager.Instance.ReachInSeason == 6)
            {
                SeasonManager.Instance.ReachInSeason = 5;
                UnitySingleton<SteamAchievements>.Instance.UnlockSteamAchievement("ACH_Champion");
                if (!PlayerInfo.Instance.AlreadyDied)
                {
                    UnitySingleton<SteamAchievements>.Instance.UnlockSteamAchievement("ACH_Immortal");
                }
                if (!PlayerInfo.Instance.CastNonFireSpell)
                {
                    UnitySingleton<SteamAchievements>.Instance.UnlockSteamAchievement("ACH_Ash");
                }
            }
            else if (SeasonManager.Instance.ReachInSeason == 6)
            {
                switch (SeasonManager.Instance.CurrentSeason)
                {
                    case Season.Spring:
                        UnitySingleton<SteamAchievements>.Instance.UnlockSteamAchievement("ACH_Spring");
                        SeasonManager.Instance.CurrentSeason = Season.Summer;
                        break;
                    case Season.Summer:
                        UnitySingleton<SteamAchievements>.Instance.UnlockSteamAchievement("ACH_Summer");
                        SeasonManager.Instance.CurrentSeason = Season.Fall;
                        break;
                    case Season.Fall:
                        UnitySingleton<SteamAchievements>.Instance.UnlockSteamAchievement("ACH_Fall");
                        SeasonManager.Instance.CurrentSeason = Season.Winter;
                        break;
                    case Season.Winter:
                        UnitySingleton<SteamAchievements>.Instance.UnlockSteamAchievement("ACH_Winter");
                        SeasonManager.Instance.CurrentSeason = Season.Blood;
                        break;
                }
                PlayerInfo.Instance.UnlockArchSpell(UnitySingleton<GameManager>.Instance.ArchRewardSpell, false);
                Functions.Instance.ResetDatabaseAfterEverySeason();
                SeasonManager.Instance.ReachInSeason = 1;
                PlayerInfo.Instance.CreditSeen = false;
            }
            else if (SeasonManager.Instance.CurrentSeason != Season.Blood)
            {
                PlayerInfo.Instance.UnlockSpell(UnitySingleton<GameManager>.Instance.RewardSpell, false);
                PlayerInfo.Instance.CreditSeen = false;
            }
            PlayerInfo.Instance.GainXP(UnitySingleton<GameManager>.Instance.ChallengeExp);
            return;
        }
        PlayerInfo.Instance.GainXP(UnitySingleton<GameManager>.Instance.ChallengeExp);
    }




    /// <summary>
    /// Ends the reward screen. RewardManager polls RewardPanelClosed to open the door. Enabling
    /// that component on the object tagged ArenaDoor starts its polling and plays its door sound
    /// through OnEnable.
    /// </summary>
    public void ClosePanel()
    {
        activeFadeIn = false;
        MasterAudio.TriggerNextClipAllPlaylists();
        UnitySingleton<GameManager>.Instance.RewardPanelClosed = true;
        GameObject.FindGameObjectWithTag("ArenaDoor").GetComponent<RewardManager>().enabled = true;
        GameManager.Player.PlayerUI.UpdateSpellbarUI();
        GameManager.Player.ImmobileTimer = 0;
        GameManager.Player.PlayerUI.SpellbarGroup.alpha = 1;
        // Assigning FreezeRotation replaces any other constraints, so the body can move again but
        // still cannot rotate.
        GameManager.Player.RBody.constraints = RigidbodyConstraints2D.FreezeRotation;
        GameManager.Player.MachineInstance.ChangeState(PlayerDefault.Instance, GameManager.Player);
        // The save is started only after the player's movement, UI and state have been restored
        // above.
        RSingletonSO<SaveManager>.Instance.StartSave();
        UnitySingleton<GameManager>.Instance.StartingChallengeCheck = false;
    }
}
