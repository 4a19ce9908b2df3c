/*
 * Chooses the dialogue an InteractDialogue on the same object plays, and what finishing it
 * unlocks. With more than one dead boss, it plays the blood texts and unlocks blood; otherwise it
 * plays the light texts and unlocks light. Each unlock grants a Steam achievement, unlocks that
 * branch's spells and arch spell, then starts a save.
 */
using System.Collections.Generic;
using UnityEngine;


public class UnlockLightOrBlood : MonoBehaviour
{
    [SerializeField]
    private List<TextMarker> lightTexts;

    [SerializeField]
    private List<TextMarker> bloodTexts;

    [SerializeField]
    private Spell[] bloodSpells = null;

    [SerializeField]
    private Spell[] lightSpells = null;

    [SerializeField]
    private ArchSpellItem bloodArch = null;

    [SerializeField]
    private ArchSpellItem lightArch = null;


    private void Start()
    {
        InteractDialogue thisDialogue = GetComponent<InteractDialogue>();

        // Example: 2 dead bosses choose blood; 0 or 1 choose light.
        if(Functions.Instance.CountHowManyDeadBosses() > 1)
        {
            thisDialogue.Dialogues = bloodTexts;
            thisDialogue.OnDialogueDone.AddListener(UnlockBlood);
        }
        else
        {
            thisDialogue.Dialogues = lightTexts;
            thisDialogue.OnDialogueDone.AddListener(UnlockLight);
        }
        
    }

    private void UnlockLight()
    {
        UnitySingleton<SteamAchievements>.Instance.UnlockSteamAchievement("ACH_Future");
        for (int i = 0; i < lightSpells.Length; i++)
        {
            PlayerInfo.Instance.UnlockSpell(lightSpells[i], false);
        }
        PlayerInfo.Instance.UnlockArchSpell(lightArch, false);
        // The save starts only after every unlock in this branch is done.
        SaveManager.Instance.StartSave();
    }
    
    private void UnlockBlood()
    {
        UnitySingleton<SteamAchievements>.Instance.UnlockSteamAchievement("ACH_Darker");
        for (int i = 0; i < bloodSpells.Length; i++)
        {
            PlayerInfo.Instance.UnlockSpell(bloodSpells[i], false);
        }
        PlayerInfo.Instance.UnlockArchSpell(bloodArch, false);
        SaveManager.Instance.StartSave();
    }
}
