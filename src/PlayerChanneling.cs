/*
 * Runs the player's spell-channeling state, a ScriptableObject state reached through a static
 * singleton. Enter reads SpellToCast, shortens the channel for swift runes on pulse spells, aims
 * at the cursor or the last gamepad aim, and picks facing, animation and sound from that angle.
 * Execute counts the channel down each update, adds the PlayerCasting state once at the right
 * moment, and lets the player walk slowly only for spells whose SpellTypeCast is Casting.
 * IsReadyToExit holds the state until the countdown passes zero, unless death or immobility
 * interrupts. Exit restores animator speed, flipping, constraints and sound.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using System;

[CreateAssetMenu(fileName = "PlayerChanneling", menuName = "States/PlayerChanneling", order = 1)]
public class PlayerChanneling : PlayerStates
{
    #region Properties

    [SerializeField] private string stateName = "PlayerChanneling";
    [SerializeField] private LayerMask mask;
    /// <summary>
    /// True from Enter until Exit. NonSerialized, so the flag is not saved into the asset.
    /// </summary>
    [NonSerialized] internal bool IsActive = false;

    private bool cast = false;
    /// <summary>
    /// Set the first time PlayerCasting is added during a channel and cleared in Exit, so the
    /// additive state is added at most once per channel.
    /// </summary>
    private bool casting;
    /// <summary>
    /// Seconds of channel left. Enter sets it, Execute lowers it by frame time, and IsReadyToExit
    /// compares it with zero.
    /// </summary>
    private float channelingTime;
    private int[] uncastableLayers = new int[3] { 2, 9, 23 };
    private string[] castableTags = new string[3] { "Player", "OrbArea", "CoinPickup" };
    /// <summary>
    /// TargetPoint is the cursor position captured in Enter. Aim is the gamepad's last aim, or the
    /// vector from the player to the cursor.
    /// </summary>
    internal Vector2 Aim, TargetPoint;

    /// <summary>
    /// The full channel length after rune reductions, copied in Enter for other code to read.
    /// </summary>
    public float MaxChannelingTime { get; set; }
    /// <summary>
    /// Must be set before Enter runs, because Enter reads its spell prefab, type and runes without
    /// a null check.
    /// </summary>
    public SpellComposition SpellToCast { get; set; }

    public static PlayerChanneling Instance { get; private set; }

    #endregion

    #region PlayerChanneling
	
    /// <summary>
    /// The function that gets called if we want to transition to the Channeling state.
    /// So we can do some work in here that is only relevant to this activity.
    /// </summary>
    /// <param name="user"> The owner of this state. </param>
    public override void Enter(Player user)
    {
        IsActive = true;
        
        // Set here and checked at once, so the block below runs on every Enter, and the flag is
        // cleared again at the end.
        cast = true;


        if (cast)
        {            
            
            TargetPoint = GameManager.Cursor.Position;
            
            channelingTime = SpellToCast.Spell.SpellPrefab.ChannelingTime;
            // Reset before the rune loop so swift runes add up from zero on each channel.
            PlayerCasting.Instance.cooldownChange = 0f;
            Vector2 posDifference;
            float right, angle;
            if (SpellToCast.Spell.Type == SpellType.Pulse)
            {
                // Each non-null swift attack rune adds 2 to extra resource cost, removes 0.15 s of
                // channel and adds 0.5 to the cooldown change. For example, a 1.0 s pulse with two
                // such runes channels for 0.7 s with a cooldown change of 1.0.
                for (int i = 0; i < SpellToCast.Runes.Count; ++i)
                {
                    if (SpellToCast.Runes[i] != null)
                    {
                        if (SpellToCast.Runes[i].NameOfItem == TextMarker.SwiftAttackRuneName)
                        {
                            PlayerCasting.Instance.ExtraResourceCost += 2;
                            channelingTime -= 0.15f;
                            PlayerCasting.Instance.cooldownChange += 0.5f;
                        }
                    }
                }
            }
            else if (SpellToCast.Spell.Type == SpellType.Projectile)
            {

                if (SpellToCast.Spell.SpellPrefab.Spell == SpellEnum.IceShards)
                {
                    MasterAudio.PlaySound("Fafnirian_Dragon_NA_1");
                }
                else if (SpellToCast.Spell.SpellPrefab.Spell == SpellEnum.MagmaShot)
                {
                    MasterAudio.PlaySound("Magma_Explosion_1");
                }
            }
            // Passes the spell's slot index in the active spell bar and the adjusted channel
            // length, so the UI shows the reduced time.
            user.PlayerUI.SpellChannelingUI(SpellbarManager.Instance.SpellBar.ActiveSpells.IndexOf(SpellToCast), channelingTime);

            user.Animator.SetFloat("Horizontal", 0);
            user.Animator.SetFloat("Vertical", 0);
            MaxChannelingTime = channelingTime;

            // Divides the current speed by the channel length. At speed 1 and a 0.5 s channel, the
            // speed becomes 2, so a one-second clip fits the channel. Exit sets the speed back to
            // 1.
            user.Animator.speed /= channelingTime;

            posDifference = TargetPoint - new Vector2(user.gameObject.transform.position.x, user.gameObject.transform.position.y);

            right = 0;
            // Gamepad input aims along the stick's last direction. Mouse input aims from the
            // player toward the cursor.
            if (PlayerActions.Instance.InputCameFromGamePad)
            {
                right = (float)Math.Atan2(user.LastAim.y, user.LastAim.x);
                Aim = user.LastAim;

            }
            else
            {

                right = (float)Math.Atan2(posDifference.y, posDifference.x);
                Aim = posDifference;
            };
            // While a strike-trap preview exists, the facing angle follows the cursor even on
            // gamepad, but Aim keeps the value chosen above.
            if (GameManager.Cursor.CursorStrikeTrapSim != null)
            {
                right = (float)Math.Atan2(posDifference.y, posDifference.x);
            }

            // Atan2 gives a result in -180..180 degrees, with 0 pointing right and 90 pointing up.
            angle = right * Mathf.Rad2Deg;

            // The branch uses the spell in the player's selected slot, not SpellToCast, to choose
            // between cast-while-moving and standing-channel animations.
            if (SpellbarManager.Instance.GetSpellbarSpell(user.SelectedSpell).Spell.SpellTypeCast == SpellCasting.Casting)
            {
                // Any nonzero velocity component counts as moving and selects the run-cast clip.
                // Otherwise the idle-cast clip plays.
                if(user.RBody.velocity.x >0 || user.RBody.velocity.y >0 || user.RBody.velocity.x < 0 || user.RBody.velocity.y < 0)
                {
                    // Only left and right facings exist here. Exactly ±90 degrees matches this
                    // first test and faces right.
                    if (angle >= -90 && angle <= 90)
                    {
                        user.Character.Flip(1);
                        user.Animator.Play(SpellbarManager.Instance.GetSpellbarSpell(user.SelectedSpell).Spell.Element + "RightCastRun");
                        user.FacingDirection = FacingDirection.Right;
                    }
                    else if (angle >= 90 || angle <= -90)
                    {
                        user.Character.Flip(-1);
                        user.Animator.Play(SpellbarManager.Instance.GetSpellbarSpell(user.SelectedSpell).Spell.Element + "RightCastRun");
                        user.FacingDirection = FacingDirection.Left;
                    }
                    // Stops later movement from flipping the sprite away from the aim while
                    // walking during the cast. Exit clears it.
                    user.Character.IgnoreFlip = true;
                    user.RBody.velocity = Vector3.zero;
                    user.Character.Velocity = Vector2.zero;
                }
                else
                {
                    if (angle >= -90 && angle <= 90)
                    {
                        user.Character.Flip(1);
                        user.Animator.Play(SpellbarManager.Instance.GetSpellbarSpell(user.SelectedSpell).Spell.Element + "RightCastIdle");
                        user.FacingDirection = FacingDirection.Right;
                    }
                    else if (angle >= 90 || angle <= -90)
                    {
                        user.Character.Flip(-1);
                        user.Animator.Play(SpellbarManager.Instance.GetSpellbarSpell(user.SelectedSpell).Spell.Element + "RightCastIdle");
                        user.FacingDirection = FacingDirection.Left;
                    }

                    user.RBody.velocity = Vector3.zero;
                    user.Character.Velocity = Vector2.zero;
                }
                
            }
            else
            {
                // Four 90-degree sectors pick the facing. A boundary angle such as 45 matches the
                // earlier test, so 45 faces right. Up and down play their own clips without
                // calling Flip.
                if (angle >= -45 && angle <= 45)
                {
                    user.Character.Flip(1);
                    user.Animator.Play(SpellbarManager.Instance.GetSpellbarSpell(user.SelectedSpell).Spell.Element + "RightChanneling");
                    // Stopping the element's channeling sound before playing it leaves only one
                    // instance running.
                    MasterAudio.StopAllOfSound(SpellbarManager.Instance.GetSpellbarSpell(user.SelectedSpell).Spell.Element + "_Channeling");
                    MasterAudio.PlaySound(SpellbarManager.Instance.GetSpellbarSpell(user.SelectedSpell).Spell.Element + "_Channeling");
                    user.FacingDirection = FacingDirection.Right;
                }
                else if (angle >= 45 && angle <= 135)
                {
                    user.Animator.Play(SpellbarManager.Instance.GetSpellbarSpell(user.SelectedSpell).Spell.Element + "BackChanneling");
                    MasterAudio.StopAllOfSound(SpellbarManager.Instance.GetSpellbarSpell(user.SelectedSpell).Spell.Element + "_Channeling");
                    MasterAudio.PlaySound(SpellbarManager.Instance.GetSpellbarSpell(user.SelectedSpell).Spell.Element + "_Channeling");
                    user.FacingDirection = FacingDirection.Up;
                }
                else if (angle >= 135 || angle <= -135)
                {
                    user.Character.Flip(-1);
                    user.Animator.Play(SpellbarManager.Instance.GetSpellbarSpell(user.SelectedSpell).Spell.Element + "RightChanneling");
                    MasterAudio.StopAllOfSound(SpellbarManager.Instance.GetSpellbarSpell(user.SelectedSpell).Spell.Element + "_Channeling");
                    MasterAudio.PlaySound(SpellbarManager.Instance.GetSpellbarSpell(user.SelectedSpell).Spell.Element + "_Channeling");
                    user.FacingDirection = FacingDirection.Left;
                }
                else if (angle >= -135 && angle <= -45)
                {
                    user.Animator.Play(SpellbarManager.Instance.GetSpellbarSpell(user.SelectedSpell).Spell.Element + "FrontChanneling");
                    MasterAudio.StopAllOfSound(SpellbarManager.Instance.GetSpellbarSpell(user.SelectedSpell).Spell.Element + "_Channeling");
                    MasterAudio.PlaySound(SpellbarManager.Instance.GetSpellbarSpell(user.SelectedSpell).Spell.Element + "_Channeling");
                    user.FacingDirection = FacingDirection.Down;
                }

                user.RBody.velocity = Vector3.zero;
                user.Character.Velocity = Vector2.zero;

            }

        }
        cast = false;
    }

    /// <summary>
    /// The function that gets called on update while the Channeling state is active.
    /// So we can do some work in here that is only relevant to this activity.
    /// </summary>
    /// <param name="user"> The owner of this state. </param>
    public override void Execute(Player user)
    {
        // Counts down every update. IsReadyToExit waits for this value to pass zero.
        channelingTime -= Time.deltaTime;
        // Stone barrage adds PlayerCasting on the first update. Other spells wait until 0.3 s or
        // less remains. For example, a 0.7 s channel adds it after 0.4 s.
        if(SpellToCast.Spell.SpellPrefab.Spell == SpellEnum.StoneBarrage)
        {
            if (!casting)
            {
                casting = true;
                user.MachineInstance.ActivateAdditiveState(user, PlayerCasting.Instance);
            }
        }
        else if (channelingTime <= 0.3f)
        {
            if (!casting)
            {
                casting = true;
                user.MachineInstance.ActivateAdditiveState(user, PlayerCasting.Instance);
            }
        }
        Vector2 MoveDirection;

        MoveDirection = new Vector2();
        if (SpellbarManager.Instance.GetSpellbarSpell(user.SelectedSpell).Spell.SpellTypeCast == SpellCasting.Casting)
        {


            // Axis values within ±MoveReact are ignored as a dead zone, the same threshold
            // PlayerDefault uses.
            if (PlayerActions.Instance.Move.Y > PlayerDefault.Instance.MoveReact || (PlayerActions.Instance.Move.Y < -PlayerDefault.Instance.MoveReact))
            {
                MoveDirection.y +=  PlayerActions.Instance.Move.Y;

            }

            if (PlayerActions.Instance.Move.X > PlayerDefault.Instance.MoveReact || (PlayerActions.Instance.Move.X < -PlayerDefault.Instance.MoveReact))
            {
                MoveDirection.x += PlayerActions.Instance.Move.X;

            }

            if (UnitySingleton<UIManager>.Instance.EnabledDialouge && UnitySingleton<GameManager>.Instance.AllowMovement)
            {
                user.Character.MoveDirection = MoveDirection;



                // Half of PlayerDefault's speed of 12 and acceleration of 60, so the player moves
                // slowly while casting.
                user.Character.MoveSpeed = 6f;
                user.Character.MoveAccel = 30f;

                user.Character.Movement();
            }

        }
        else
        {
            // Spells that are not cast on the move lock the body in place for the whole channel.
            // Exit restores FreezeRotation.
            user.RBody.constraints = RigidbodyConstraints2D.FreezeAll;
        }



        // Also locks casting-type spells whenever the game manager disallows movement.
        if(!GameManager.Instance.AllowMovement)
        {
            user.RBody.constraints = RigidbodyConstraints2D.FreezeAll;
        }
    }

    /// <summary>
    /// The function that gets called if we want to transition from the current
    /// to some other state. Can be used to do clean-up stuff related to the state.
    /// Same as Idle.
    /// </summary>
    /// <param name="user"> The owner of this state. </param>
    public override void Exit(Player user)
    {
        IsActive = false;
        casting = false;
        user.Animator.speed = 1f;
        user.Character.IgnoreFlip = false;
        user.RBody.constraints = RigidbodyConstraints2D.FreezeRotation;
        // Stops the looping sound started in Enter. The name comes from the spell in the selected
        // slot.
        MasterAudio.StopAllOfSound(SpellbarManager.Instance.GetSpellbarSpell(user.SelectedSpell).Spell.Element + "_Channeling");

    }
    
    /// <summary>
    /// Parameterless override version of IsReadyToExit.
    /// </summary>
    /// <param name="user"> The owner of this state. </param>
    /// <param name="targetState"> The state we want to switch into. </param>
    /// <returns> True if we can transition, false otherwise. </returns>
    public override bool IsReadyToExit(Player user, State targetState)
    {
        // Death and immobility can interrupt the channel at any time. Any other state waits until
        // channelingTime drops below zero.
        if (targetState == PlayerDead.Instance || targetState == PlayerImmobile.Instance)
        {
            return true;
        }
        return channelingTime < 0;
    }

    #endregion
    #region State

    /// <summary>
    /// Sets the state's type.
    /// 
    /// Must be set in implementation in order to allow state machine
    /// to determine the current state's type.
    /// </summary>
    public override void SetStateType()
    {
        StateType = typeof(PlayerChanneling);
    }

    /// <summary>
    /// Sets the state's name.
    /// 
    /// Must be set in implementation in order to allow the state machine
    /// to display the current state's name to the user.
    /// </summary>
    public override void SetStateName()
    {
        StateName = stateName;
    }

    /// <summary>
    /// Sets and returns the state's singleton instance.
    /// 
    /// Must be set in implementation in order to allow property
    /// to reference the singleton.
    /// </summary>
    /// <returns> The state's singleton. </returns>
    public override State SetStateInstance()
    {
        // Each call overwrites the static Instance, which the state machine and other states
        // compare against.
        Instance = this;
        return Instance;
    }
    #endregion
}
