/*
 * Gives out a pickup's reward once its dialogue has finished. Awake hooks PickUp onto the sibling
 * InteractDialogue's OnDialogueDone event, which that component raises after its last sentence,
 * just after setting ChangingScene to true. PickUp branches on the serialized pickUp kind.
 * Potions, tomes and story objects grant their item or XP, record the object's name in a per-scene
 * table, save, clear ChangingScene, play a sound and destroy the object. Chests first check that
 * table, then play both chest animations, save and unlock an achievement, and a good chest also
 * pays gold after a delay through OpenChestWait.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.SceneManagement;
using System.Collections;

// Enforces that all GameObjects that have this component on will try and add {@link InteractDialogue} component because it requires one.
[DisallowMultipleComponent]
[RequireComponent(typeof(InteractDialogue))]
public class InteractPickUp : MonoBehaviour
{
    /// <summary>
    /// type of pickup for dialogue
    /// </summary>
    [SerializeField]
    private PickUpItem pickUp;

    /// <summary>
    /// get components and sets up chests for opening
    /// </summary>
    private void Awake()
    {
        // The listener is added in Awake, so PickUp runs whenever this object's dialogue reaches
        // its end.
        GetComponent<InteractDialogue>().OnDialogueDone.AddListener(PickUp);

        // Only the two chest kinds are added to the GameManager's chestObjects list; other pickups
        // are not tracked there.
        if(pickUp == PickUpItem.GoodChest || pickUp == PickUpItem.BadChest)
        {
            UnitySingleton<GameManager>.Instance.chestObjects.Add(gameObject);
        }
    }

    /// <summary>
    /// what to do when picking up these objects
    /// </summary>
    public void PickUp()
    {
        // A pickUp value with no matching case does nothing, but the dialogue has still closed.
        switch (pickUp)
        {
            case PickUpItem.HealthPot:

                // Each pickup follows the same order: label, stat change, record it in the scene
                // table, save, play the sound, then destroy.
                GameManager.ObjectBuilder.BuildFlyingLabelText(transform.position, LocalizationKit.Instance[TextMarker.HealthPotPickup], PlayerCasting.Instance.PickUp, false);
                // Each potion pickup adds exactly one to the player's stock.
                PlayerInfo.Instance.CurrentAmountOfHealthPots++;

                // Steam Stat
                UnitySingleton<SteamAchievements>.Instance.UpdateStat("HealthPotion", 1);

                // table add pickup
                Functions.Instance.UpdateItem("tbl" + SceneManager.GetSceneAt(1).name, gameObject.name);

                // Save Pickup
                RSingletonSO<SaveManager>.Instance.StartSave();
                // Clears the ChangingScene flag that InteractDialogue set to true just before
                // raising OnDialogueDone.
                UnitySingleton<GameManager>.Instance.ChangingScene = false;

                // The sound starts only if its group isn't already playing, so quick pickups don't
                // stack the same sound.
                if (!MasterAudio.IsSoundGroupPlaying("Interact_Sound_1"))
                {
                    MasterAudio.PlaySound("Interact_Sound_1");
                }

                // Unity defers Destroy until the end of the frame, so the spellbar line below
                // still runs.
                Destroy(gameObject);

                // Restores the spellbar that InteractDialogue set to alpha 0 when the dialogue
                // opened.
                GameManager.Player.PlayerUI.SpellbarGroup.alpha = 1f;
                break;

            case PickUpItem.ManaPot:
                GameManager.ObjectBuilder.BuildFlyingLabelText(transform.position, LocalizationKit.Instance[TextMarker.ManaPotPickup], PlayerCasting.Instance.PickUp, false);
                PlayerInfo.Instance.CurrentAmountOfManaPots++;

                UnitySingleton<SteamAchievements>.Instance.UpdateStat("ManaPotion", 1);

                // table add pickup
                Functions.Instance.UpdateItem("tbl" + SceneManager.GetSceneAt(1).name, gameObject.name);

                RSingletonSO<SaveManager>.Instance.StartSave();
                UnitySingleton<GameManager>.Instance.ChangingScene = false;

                if (!MasterAudio.IsSoundGroupPlaying("Interact_Sound_1"))
                {
                    MasterAudio.PlaySound("Interact_Sound_1");
                }
                Destroy(gameObject);

                GameManager.Player.PlayerUI.SpellbarGroup.alpha = 1f;
                break;

            // Same order as the potions, except the stat change is XP and there is no stat update.
            case PickUpItem.ExpBook:
                PlayerInfo.Instance.GainXP(10);

                // The label multiplies only its displayed number by 4 when the active save has
                // XpBoostMode on, so it reads 40 instead of 10; GainXP is always passed 10.
                GameManager.ObjectBuilder.BuildFlyingLabelText(transform.position, string.Format(LocalizationKit.Instance[TextMarker.ExpTomePickup], (10 * (RSingletonSO<SaveManager>.Instance.ActiveSave.XpBoostMode ? 4 : 1)).ToString()), PlayerCasting.Instance.PickUp, false);

                // table add pickup
                Functions.Instance.UpdateItem("tbl" + SceneManager.GetSceneAt(1).name, gameObject.name);

                RSingletonSO<SaveManager>.Instance.StartSave();
                UnitySingleton<GameManager>.Instance.ChangingScene = false;

                if (!MasterAudio.IsSoundGroupPlaying("Interact_Sound_1"))
                {
                    MasterAudio.PlaySound("Interact_Sound_1");
                }
                Destroy(gameObject);

                GameManager.Player.PlayerUI.SpellbarGroup.alpha = 1f;
                break;

            case PickUpItem.StoryObject:
                // Mirrors the tome case with 50 XP, so a boosted label shows 200.
                PlayerInfo.Instance.GainXP(50);

                GameManager.ObjectBuilder.BuildFlyingLabelText(transform.position, string.Format(LocalizationKit.Instance[TextMarker.ExpPickup], (50 * (RSingletonSO<SaveManager>.Instance.ActiveSave.XpBoostMode ? 4 : 1)).ToString()), PlayerCasting.Instance.PickUp, false);

                // table add pickup
                Functions.Instance.UpdateItem("tbl" + SceneManager.GetSceneAt(1).name, gameObject.name);

                RSingletonSO<SaveManager>.Instance.StartSave();
                UnitySingleton<GameManager>.Instance.ChangingScene = false;

                if (!MasterAudio.IsSoundGroupPlaying("Interact_Sound_1"))
                {
                    MasterAudio.PlaySound("Interact_Sound_1");
                }
                Destroy(gameObject);

                GameManager.Player.PlayerUI.SpellbarGroup.alpha = 1f;
                break;

            case PickUpItem.GoodChest:
                // The chest opens only if its name isn't already recorded in the table of the
                // scene at index 1.
                if (!Functions.Instance.HasBeenPickedUp("tbl" + SceneManager.GetSceneAt(1).name, gameObject.name)) // extra check just to ensure only one chest has been picked up 
                {
                    UnitySingleton<GameManager>.Instance.PlayBothChestAnimations();
                    // The gold arrives one second later through the coroutine; the label, save and
                    // achievement below all run in this frame.
                    StartCoroutine(OpenChestWait());

                    if (!MasterAudio.IsSoundGroupPlaying("Interact_Sound_1"))
                    {
                        MasterAudio.PlaySound("Interact_Sound_1");
                    }
                    GameManager.ObjectBuilder.BuildFlyingLabelText(transform.position, LocalizationKit.Instance[TextMarker.GoodChestFlying], PlayerCasting.Instance.PickUp, false);

                    RSingletonSO<SaveManager>.Instance.StartSave();
                    UnitySingleton<GameManager>.Instance.ChangingScene = false;

                    GameManager.Player.PlayerUI.SpellbarGroup.alpha = 1f;
                    UnitySingleton<SteamAchievements>.Instance.UnlockSteamAchievement("ACH_Tresure");// get steam achievement for true chest
                }
                break;

            // A bad chest grants no gold or item, only the label, animations, save and
            // achievement.
            case PickUpItem.BadChest:
                if (!Functions.Instance.HasBeenPickedUp("tbl" + SceneManager.GetSceneAt(1).name, gameObject.name)) // extra check 
                {
                    if (!MasterAudio.IsSoundGroupPlaying("Interact_Sound_1"))
                    {
                        MasterAudio.PlaySound("Interact_Sound_1");
                    }
                    GameManager.ObjectBuilder.BuildFlyingLabelText(transform.position, LocalizationKit.Instance[TextMarker.BadChestFlying], PlayerCasting.Instance.PickUp, false);

                    RSingletonSO<SaveManager>.Instance.StartSave();
                    UnitySingleton<GameManager>.Instance.ChangingScene = false;
                    UnitySingleton<GameManager>.Instance.PlayBothChestAnimations();

                    GameManager.Player.PlayerUI.SpellbarGroup.alpha = 1f;

                    UnitySingleton<SteamAchievements>.Instance.UnlockSteamAchievement("ACH_Mimic");// get steam achievement for mimic chest
                }
                break;
        }
    }

    /// <summary>
    /// Bit of a fix for good chests, to time the amount gold given when the animation is playing
    /// </summary>
    private IEnumerator OpenChestWait()
    {
        // The one-second wait lines the gold payout up with the chest animation started in PickUp.
        yield return new WaitForSeconds(1.0f);
        // Adds a fixed 200 gold each time the coroutine runs.
        PlayerInfo.Instance.CurrentGold += 200;
        // Refreshes the player UI so the new gold total is shown.
        GameManager.Player.UpdateUI();

        if (!MasterAudio.IsSoundGroupPlaying("Powerup_Coin_Sound"))
        {
            MasterAudio.PlaySound("Powerup_Coin_Sound");
        }
    }
}
