/*
 * Door trigger that sends the player to another scene. Both OnTriggerEnter2D and OnTriggerStay2D
 * act on a non-trigger collider tagged Player, but only while the game is not paused and the grace
 * timer has run out. They branch on the active scene. In the reward room, the player either
 * teleports to the lobby or gets a challenge choice panel. In other scenes they play the door
 * sound, save or skip saving the player position, record a boss light choice and start the
 * transition. Leaving the trigger allows pausing again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;

public class TriggerChangeScene : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Scene name passed to SceneTransition. The value RewardRoom additionally waits for the reward
    /// panel to be closed.
    /// </summary>
    [SerializeField]
    private string targetScene;

    /// <summary>
    /// Read through Active. Only the reward room branch that reloads RewardRoom checks it.
    /// </summary>
    [SerializeField]
    private bool active = true;

    /// <summary>
    /// In the reward room, this chooses the lobby teleport or challenge choice path instead of
    /// reloading RewardRoom.
    /// </summary>
    [SerializeField]
    private bool teleport = true;

	/// <summary>
	/// Panel slid in from the reward room when the season progress is not 1.
	/// </summary>
	[SerializeField]
	private UISlide choiceOfAnotherChallengeScene;

	/// <summary>
	/// Enabled alongside that panel; when it is unassigned, this step is skipped.
	/// </summary>
	[SerializeField]
	private ButtonList buttonList;

    [SerializeField]
    private Animator doorAnimator;

    /// <summary>
    /// Grace period counted from when the object is created; both trigger handlers ignore the
    /// player until it reaches zero. NonSerialized keeps the Inspector from overriding the half
    /// second.
    /// </summary>
    [System.NonSerialized]
    private float waitTimer = .5f;

    #endregion

    #region Properties

    public bool Active
    {
        get
        {
            return this.active;
        }
        set
        {
            this.active = value;
        }
    }

    public string TargetScene
    {
        get
        {
            return this.targetScene;
        }
        set
        {
            this.targetScene = value;
        }
    }

    #endregion

    private void Update()
    {
        // Counts down only while positive, so the timer settles at or just below zero.
        if (this.waitTimer > 0f)
        {
            this.waitTimer -= Time.deltaTime;
        }
    }

	/// <summary>
	/// This runs every frame while the player stays in the trigger. That covers the case where the
	/// player was already inside when the grace period or the pause ended. Once a scene change is
	/// under way (started here or on enter), it does nothing.
	/// </summary>
	void OnTriggerStay2D(Collider2D collision)
    {
        if (this.waitTimer > 0f || UnitySingleton<UIManager>.Instance.SceneChangeing)
        {
            return;
        }
        if (collision.tag == "Player" && !GameManager.Instance.Paused)
        {
            // Pausing stays allowed while standing in a door that leads to RewardRoom.
            // OnTriggerEnter2D blocks pausing for every target.
            if (this.targetScene != "RewardRoom")
            {
                GameManager.Instance.CanPause = false;
            }

            if (SceneManager.GetActiveScene().name == "RewardRoom" && this.teleport)
            {
                // isTrigger is tested on the player's collider, so only its solid body starts the
                // exit, not a trigger attached to it.
                if (!Singleton.IsApplicationClosing && !collision.isTrigger)
                {
                    // The player is frozen and the animator switched off before either season
                    // branch runs.
                    GameManager.Player.RBody.constraints = RigidbodyConstraints2D.FreezeAll;
                    GameManager.Player.Animator.enabled = false;
                    // Season progress 1 sends the player straight to the lobby. Any other value
                    // opens the challenge panel and leaves the player frozen; UnFreezePlayer
                    // undoes that.
                    if (SeasonManager.Instance.ReachInSeason == 1)
                    {
                        // An alpha of zero hides the sprite while the teleporter effect plays. The
                        // effect is parented to the player, so it follows the player's position.
                        GameManager.Player.SpriteRenderer.color = new Color(255, 255, 255, 0);
                        GameManager.Instance.SceneTransition("Lobby", true, 1.5f);
                        GameManager.Player.TeleportTimer = 2.5f;
                        Instantiate(GameManager.Player.PlayerTeleporterOut, new Vector3(GameManager.Player.transform.position.x + -0.012f, GameManager.Player.transform.position.y + 0.094f, GameManager.Player.transform.position.z), Quaternion.identity, GameManager.Player.transform);
                        // The animator is turned back on and reset to the front idle with zero
                        // movement, so the player faces forward. The body constraints are then set
                        // to FreezeAll again.
                        GameManager.Player.Animator.enabled = true;
                        GameManager.Player.Animator.Play("IdleFront");
                        GameManager.Player.Animator.SetFloat("Horizontal", 0);
                        GameManager.Player.Animator.SetFloat("Vertical", 0);
                        GameManager.Player.RBody.constraints = RigidbodyConstraints2D.FreezeAll;
                        return;
                    }
					else
					{
						choiceOfAnotherChallengeScene.SlideIn();
						if (this.buttonList)
						{
							this.buttonList.enabled = true;
						}
					}
                }
            }
            else if (SceneManager.GetActiveScene().name == "RewardRoom")
            {
                // A reward room door without teleport reloads RewardRoom, but only while Active is
                // true.
                if (!Singleton.IsApplicationClosing && !collision.isTrigger && this.Active)
                {
                    GameManager.Instance.SceneTransition("RewardRoom", true, 1.5f);
                    GameManager.Player.RBody.constraints = RigidbodyConstraints2D.FreezeAll;
                }
            }
            else 
            {
                if (!collision.isTrigger)
                {
                    // Nothing happens while MasterScene is the active scene.
                    if (SceneManager.GetActiveScene().name != "MasterScene")
                    {
                        // Leaving the lobby opens the door animation, stops the player and marks
                        // the player position to be saved.
                        if (SceneManager.GetActiveScene().name == "Lobby")
                        {
                            // The sound only starts if it isn't already playing.
                            if (!MasterAudio.IsSoundGroupPlaying("Transition_Door"))
                            {
                                MasterAudio.StopAllOfSound("Transition_Door");
                                MasterAudio.PlaySound("Transition_Door");
                            }
                            GameManager.Instance.SavePlayerTransform = true;
                            GameManager.Player.Stop();
                            if (this.doorAnimator != null)
                            {
                                this.doorAnimator.SetTrigger("Open");
                            }
                        }
                        // Leaving a side room marks the return as coming from a side room and
                        // clears the save flag, so OldPlayerTransform is not overwritten here.
                        if (SceneManager.GetActiveScene().name == "Library" || SceneManager.GetActiveScene().name == "ShopRoom" || SceneManager.GetActiveScene().name == "SickFriend")
                        {
                            if (!MasterAudio.IsSoundGroupPlaying("Transition_Door"))
                            {
                                MasterAudio.StopAllOfSound("Transition_Door");
                                MasterAudio.PlaySound("Transition_Door");
                            }
                            GameManager.Instance.SideRoom = true;
                            GameManager.Instance.SavePlayerTransform = false;
                            GameManager.Player.Stop();
                        }

                        // In any other scene, SavePlayerTransform keeps whatever value it already
                        // had.
                        if (GameManager.Instance.SavePlayerTransform)
                        {
                            GameManager.Instance.OldPlayerTransform = GameManager.Player.transform.position;
                        }

                        // A boss's light choice is recorded here too, as on enter, when the player
                        // already stands in the door as it opens.
                        if (((this.targetScene == "RewardRoom" && GameManager.Instance.RewardPanelClosed && GameManager.Instance.ActiveChallenge.IsBossChallenge) || this.targetScene == "EndingScene")
                            && !Functions.Instance.CheckIfGoodOrEvilChoice(BossDeath.Instance.User.ToString()))
                        {
                            GameManager.Player.PlayerUI.MoraleScale.GetComponent<Animator>().SetTrigger("Light");
                            GameManager.Player.PlayerUI.MoraleScale.enabled = false;
                            GameManager.Player.PlayerUI.MoraleScaleOut.enabled = true;
                            Functions.Instance.GoodOrEvilChoice(false, BossDeath.Instance.User.ToString());
                        }

                        // A door to RewardRoom does nothing until the reward panel is closed;
                        // every other target transitions at once.
                        if (this.targetScene == "RewardRoom" && GameManager.Instance.RewardPanelClosed)
                        {
                            
                            GameManager.Instance.SceneTransition(this.targetScene, true);
                            return;
                        }
                        else if (this.targetScene != "RewardRoom")
                        {
                            GameManager.Instance.SceneTransition(this.targetScene, true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same checks as OnTriggerStay2D, with these differences: there is no UIManager scene-change
    /// check, and pausing is blocked for every target. The door sound restarts unconditionally and
    /// there is no door animation. The boss light choice is recorded after the transition call
    /// rather than before it.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (this.waitTimer > 0f)
        {
            return;
        }
        if (collision.tag == "Player" && !GameManager.Instance.Paused)
        {
            GameManager.Instance.CanPause = false;

            if (SceneManager.GetActiveScene().name == "RewardRoom" && this.teleport)
            {
                if (!Singleton.IsApplicationClosing && !collision.isTrigger)
                {
                    GameManager.Player.RBody.constraints = RigidbodyConstraints2D.FreezeAll;
                    GameManager.Player.Animator.enabled = false;
                    // The lobby teleport here passes longer values than the stay path. It also
                    // sets the reward alpha and the reward teleporter timer.
                    if (SeasonManager.Instance.ReachInSeason == 1)
                    {
                        GameManager.Instance.SceneTransition("Lobby", true, 3.5f);
                        GameManager.Player.TeleportTimer = 5.5f;
                        Instantiate(GameManager.Player.PlayerTeleporterOut, new Vector3(GameManager.Player.transform.position.x + -0.012f, GameManager.Player.transform.position.y + 0.094f, GameManager.Player.transform.position.z), Quaternion.identity, GameManager.Player.transform);
                        GameManager.Player.RBody.constraints = RigidbodyConstraints2D.FreezeAll;
                        GameManager.Player.Animator.enabled = false;
                        GameManager.Instance.RewardAlpha = 1f;
                        GameManager.Instance.RewardTeleporterTimer = 8f;
                        return;
                    }
					else
					{
						choiceOfAnotherChallengeScene.SlideIn();
						if (this.buttonList)
						{
							this.buttonList.enabled = true;
						}
					}
                }
            }
            else if (SceneManager.GetActiveScene().name == "RewardRoom")
            {
                if (!Singleton.IsApplicationClosing && !collision.isTrigger && this.Active)
                {
                    GameManager.Instance.SceneTransition("RewardRoom", true, 1.5f);
                    GameManager.Player.RBody.constraints = RigidbodyConstraints2D.FreezeAll;
                }
            }
            else 
            {
                if (!collision.isTrigger)
                {
                    if (SceneManager.GetActiveScene().name != "MasterScene")
                    {
                        if (SceneManager.GetActiveScene().name == "Lobby")
                        {
                            MasterAudio.StopAllOfSound("Transition_Door");
                            MasterAudio.PlaySound("Transition_Door");
                            GameManager.Instance.SavePlayerTransform = true;
                            GameManager.Player.Stop();
                        }
                        if (SceneManager.GetActiveScene().name == "Library" || SceneManager.GetActiveScene().name == "ShopRoom" || SceneManager.GetActiveScene().name == "SickFriend")
                        {
                            MasterAudio.StopAllOfSound("Transition_Door");
                            MasterAudio.PlaySound("Transition_Door");
                            GameManager.Instance.SideRoom = true;
                            GameManager.Instance.SavePlayerTransform = false;
                            GameManager.Player.Stop();
                        }

                        if (GameManager.Instance.SavePlayerTransform)
                        {
                            GameManager.Instance.OldPlayerTransform = GameManager.Player.transform.position;
                        }

                        if (this.targetScene == "RewardRoom" && GameManager.Instance.RewardPanelClosed)
                        {
                            GameManager.Instance.SceneTransition(this.targetScene, true);
                            if (GameManager.Instance.ActiveChallenge.IsBossChallenge)
                            {
                                // Runs only when CheckIfGoodOrEvilChoice returns false for the
                                // boss's user. It then plays the Light trigger, swaps the morale
                                // scale for its out variant and records the choice as false.
                                if (!Functions.Instance.CheckIfGoodOrEvilChoice(BossDeath.Instance.User.ToString()) == true)
                                {
                                    GameManager.Player.PlayerUI.MoraleScale.GetComponent<Animator>().SetTrigger("Light");
                                    GameManager.Player.PlayerUI.MoraleScale.enabled = false;
                                    GameManager.Player.PlayerUI.MoraleScaleOut.enabled = true;
                                    Functions.Instance.GoodOrEvilChoice(false, BossDeath.Instance.User.ToString());
                                }
                            }
                            return;
                        }
                        else if (this.targetScene != "RewardRoom")
                        {
                            // The ending scene records the same light choice, without checking for
                            // a boss challenge.
                            if (this.targetScene == "EndingScene")
                            {
                                if (!Functions.Instance.CheckIfGoodOrEvilChoice(BossDeath.Instance.User.ToString()) == true)
                                {
                                    GameManager.Player.PlayerUI.MoraleScale.GetComponent<Animator>().SetTrigger("Light");
                                    GameManager.Player.PlayerUI.MoraleScale.enabled = false;
                                    GameManager.Player.PlayerUI.MoraleScaleOut.enabled = true;
                                    Functions.Instance.GoodOrEvilChoice(false, BossDeath.Instance.User.ToString());
                                }
                            }
                            GameManager.Instance.SceneTransition(this.targetScene, true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Any collider leaving the trigger, not only the player, allows pausing again.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        GameManager.Instance.CanPause = true;
    }

    /// <summary>
    /// Repeats the season-one lobby teleport of OnTriggerStay2D, but leaves the body constraints as
    /// they are.
    /// </summary>
    public void LoadLobby()
	{
        GameManager.Player.SpriteRenderer.color = new Color(255, 255, 255, 0);
        GameManager.Instance.SceneTransition("Lobby", true, 1.5f);
        GameManager.Player.TeleportTimer = 2.5f;
        Instantiate(GameManager.Player.PlayerTeleporterOut, new Vector3(GameManager.Player.transform.position.x + -0.012f, GameManager.Player.transform.position.y + 0.094f, GameManager.Player.transform.position.z), Quaternion.identity, GameManager.Player.transform);
        GameManager.Player.Animator.enabled = true;
        GameManager.Player.Animator.Play("IdleFront");
        GameManager.Player.Animator.SetFloat("Horizontal", 0);
        GameManager.Player.Animator.SetFloat("Vertical", 0);
    }

    /// <summary>
    /// Undoes the FreezeAll set by the reward room paths, keeping rotation frozen, and turns the
    /// animator back on.
    /// </summary>
    public void UnFreezePlayer()
	{
        GameManager.Player.RBody.constraints = RigidbodyConstraints2D.FreezeRotation;
        GameManager.Player.Animator.enabled = true;
    }
}
