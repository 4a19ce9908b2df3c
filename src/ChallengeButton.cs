/*
 * Drives one challenge entry in a selection menu: it shows the challenge name, colours the button
 * and a shared info text by season, and on click starts the move into that challenge. Init must
 * run before any other member, because the select, deselect and destroy handlers all use the info
 * text it stores. Clicking writes the choice into the SeasonManager and GameManager singletons,
 * plays scene-specific effects, and then starts a transition to "Loading". That transition's
 * callback stores the active challenge and its rewards. Select and deselect show and hide the
 * shared info text, but they do nothing while the "Arena_Door" sound group is playing.
 */
using DarkTonic.MasterAudio;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChallengeButton : MonoBehaviour
{
    [SerializeField] private Text nameField;
    
    private GameObject infoPanel;
    private Text challengeInfoText;
    private EventTrigger trigger;
    private Challenge challenge;
    private Color textColor;
    private Color hoverColor;

    private void OnDestroy()
    {
        // The info text is shared with other buttons, so destroying this one hides it. This throws
        // if Init never ran.
        challengeInfoText.enabled = false;
    }

    public void Init(Challenge challenge, Color textcolor, Color hoverColor, NPCStoryScript storyScript, GameObject infoPanel, Text challengeInfoText, Season season)
    {
        nameField.text = challenge.ChallengeName;
        nameField.color = hoverColor;
        var buttoncomponent = GetComponent<Button>();
        var buttonColors = buttoncomponent.colors;
        // The alpha is set on the parameter before it is stored, so the saved textColor also
        // carries the lowered alpha.
        textcolor.a = 0.6863f;
        buttonColors.normalColor = textcolor;
        buttonColors.highlightedColor = hoverColor;
        // Button.colors is a struct, so the edited copy must be assigned back to take effect.
        buttoncomponent.colors = buttonColors;
        buttoncomponent.targetGraphic = nameField;
        this.challengeInfoText = challengeInfoText;
        this.infoPanel = infoPanel;
        this.challenge = challenge;
        textColor = textcolor;
        this.hoverColor = hoverColor;

        Color col;
        // Seasons without a case leave the info text colour unchanged.
        switch (season)
        {
            case Season.Spring:
                ColorUtility.TryParseHtmlString("#235908", out col);
                challengeInfoText.color = col;
                break;
            case Season.Summer:
                ColorUtility.TryParseHtmlString("#E21212", out col);
                challengeInfoText.color = col;
                break;
            case Season.Fall:
                ColorUtility.TryParseHtmlString("#100226", out col);
                challengeInfoText.color = col;
                break;
            case Season.Winter:
                ColorUtility.TryParseHtmlString("#0B5C6A", out col);
                challengeInfoText.color = col;
                break;
            case Season.Blood:
                ColorUtility.TryParseHtmlString("#84071E", out col);
                challengeInfoText.color = col;
                break;
        }

        // Each Init call adds another listener, so calling Init twice on one button runs this
        // handler twice per click.
        GetComponent<Button>().onClick.AddListener(() =>
        {
            SeasonManager.Instance.LastChosenSeason = challenge.Season;
            GameManager.Instance.ChosenChallengeID = challenge.ChallengeId;
            GameManager.Instance.PanelUiSlide.SlideOut();
            GameManager.Player.PlayerUI.SpellbarGroup.alpha = 0f;
            challengeInfoText.enabled = false;
            if (storyScript)
                storyScript.Destroy();

            if (SceneManager.GetActiveScene().name == "Lobby")
            {
                // The door sound and playlist advance start only once, even if the button is
                // clicked repeatedly while the sound plays.
                if (!MasterAudio.IsSoundGroupPlaying("Arena_Door"))
                {
                    MasterAudio.PlaySound("Arena_Door", 1f, null, 2.2f);
                    MasterAudio.TriggerNextClipAllPlaylists();
                }
                // Each tagged object must exist in the Lobby scene, or these calls fail on a null
                // result.
                GameObject.FindGameObjectWithTag("LobbyDoor").GetComponent<Animator>().SetInteger("Season", (int)GameManager.Instance.SeasonName);
                GameObject.FindGameObjectWithTag("LobbyDoorTarget").AddComponent<CameraFocus>();
                GameObject.FindGameObjectWithTag("LobbyDoorTarget").AddComponent<ActiveLightToArena>();
            }

            if (SceneManager.GetActiveScene().name == "RewardRoom")
            {
                // In the reward room the player is frozen and its animator is switched off while a
                // teleport-out effect plays as a child of the player.
                GameManager.Player.TeleportTimer = 5.5f;
                Instantiate(GameManager.Player.PlayerTeleporterOut, new Vector3(GameManager.Player.transform.position.x + -0.012f, GameManager.Player.transform.position.y + 0.094f, GameManager.Player.transform.position.z), Quaternion.identity, GameManager.Player.transform);
                GameManager.Player.RBody.constraints = RigidbodyConstraints2D.FreezeAll;
                GameManager.Player.Animator.enabled = false;
                GameManager.Instance.RewardAlpha = 1f;
                GameManager.Instance.RewardTeleporterTimer = 8f;
            }

            GameManager.Instance.ChangingScene = true;
            GameManager.Instance.SceneTransition("Loading", true, 5f, () =>
            {
                // Both reward spells are cleared first, so nothing from a previous challenge
                // carries over.
                GameManager.Instance.ArchRewardSpell = null;
                GameManager.Instance.RewardSpell = null;

                //get a random spell reward, else if ALL are unlocked, just give the spell from this challenge if selected
                var unlockedSpell = PlayerInfo.Instance.CreditSeen ? GameManager.StaticData.Spells.Where(x => x.Unlocked == false).ToList() : GameManager.StaticData.Spells.Where(x => x.Unlocked == false && x.Element != SpellElement.Blood && x.Element != SpellElement.Light).ToList();


                GameManager.Instance.ActiveChallenge = challenge;
                GameManager.Instance.ChallengeExp = challenge.ExpGiving;
                // When no locked spells remain, the challenge's own spell is used. With 3 locked
                // spells, Random.Range(0, 3) picks index 0, 1 or 2, because its integer upper
                // bound is exclusive.
                GameManager.Instance.RewardSpell = unlockedSpell.Count() == 0 ? challenge.SpellToUnlock : unlockedSpell[Random.Range(0, unlockedSpell.Count())];
                GameManager.Instance.PickedChallengeName = challenge.ChallengeName;
                GameManager.Instance.ReloadPanel = true;
                GameManager.Instance.PickedChallengeID = challenge.ChallengeId;
                GameManager.Instance.ChallengeButtonInfo = challenge;
                // A locked arch spell is searched for only when credits have been seen and the
                // challenge has its own arch spell. That search gives null if every arch spell is
                // unlocked. Otherwise the challenge's arch spell, possibly null, is used.
                GameManager.Instance.ArchRewardSpell = PlayerInfo.Instance.CreditSeen && challenge.ArchSpellToUnlock != null ? GameManager.StaticData.ArchSpells.Where(x => x.Unlocked == false).FirstOrDefault() : challenge.ArchSpellToUnlock;
                GameManager.Instance.StartingChallengeCheck = true;
            });
        });
    }

    public void OnSelectDelegate()
    {
        // While the door sound plays after a click, hovering must not show the text that the click
        // handler hid.
        if (MasterAudio.IsSoundGroupPlaying("Arena_Door"))
        {
            return;
        }

        challengeInfoText.enabled = true;
        // The text is built from a title line, the challenge info, the weakness line and then the
        // difficulty.
        challengeInfoText.text = LocalizationKit.Instance[TextMarker.ChallengeInfoTitle] + "\n";
        challengeInfoText.text += challenge.ChallengeInfo + "\n";
        challengeInfoText.text += LocalizationKit.Instance[TextMarker.ChallengeInfoWeaknessHeader] + ": " + challenge.WeaknessInfo + "\n";
        challengeInfoText.text += challenge.difficulty();
    }

    public void OnDeselectDelegate()
    {
        if (MasterAudio.IsSoundGroupPlaying("Arena_Door"))
        {
            return;
        }

        challengeInfoText.enabled = false;
    }
}
