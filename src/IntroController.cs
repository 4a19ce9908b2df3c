/*
 * Handles the intro page. Skipping it stops the text writer and the pen sound, unlocks an
 * achievement and shows the tutorial prompt. Both answers to the prompt request a scene transition
 * (tutorial or lobby) and then start a new game.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class IntroController : MonoBehaviour
{
    [SerializeField] private MenuController controller;
    [SerializeField] private TextWriter textWriter;
    [SerializeField] private GameObject takeTut;
    private bool skipped;

    public void CheckIfSKipped()
    {
        if (!Singleton.IsApplicationClosing)
        {
            textWriter.enabled = false;
            MasterAudio.StopAllOfSound("Writing_Pen_Sound");
            skipped = true;
            UnitySingleton<SteamAchievements>.Instance.UnlockSteamAchievement("ACH_Page");
            takeTut.SetActive(true);
        }
    }

    public void Activate()
    {
        // Re-enables this component only when the menu has no pop-up, or its pop-up object is
        // inactive.
        if (controller.PopUpUi == null || !controller.PopUpUi.gameObject.activeSelf)
            enabled = true;
    }

    public void TakeTut()
    {
        UnitySingleton<GameManager>.Instance.SceneTransition("TutScene", true);
        UnitySingleton<GameManager>.Instance.NewGame();
    }

    public void NoTut()
    {
        UnitySingleton<GameManager>.Instance.SceneTransition("Lobby", true);
        UnitySingleton<GameManager>.Instance.NewGame();
    }
}
