using UnityEngine;

/// <summary>
/// Holds the player in place until ImmobileTimer reaches zero. A timer of positive infinity means
/// it never runs out and also hides the spellbar and any aim preview.
/// </summary>
[CreateAssetMenuAttribute(fileName = "PlayerImmobile", menuName = "States/PlayerImmobile", order = 1)]
public class PlayerImmobile : PlayerStates
{
    #region Properties
    [SerializeField] private string stateName = "PlayerImmobile";

    public static PlayerImmobile Instance { get; private set; }
    #endregion

    #region PlayerImmobile

    /// <summary>
    /// The function that gets called if we want to transition to the Immobile state.
    /// So we can do some work in here that is only relevant to this activity.
    /// </summary>
    /// <param name="user"> The owner of this state. </param>
    public override void Enter(Player user)
    {
        user.Stop();
        user.RBody.constraints = RigidbodyConstraints2D.FreezeAll;
        user.Character.Velocity = Vector2.zero;
        user.Animator.SetFloat("Horizontal", 0);
        user.Animator.SetFloat("Vertical", 0);
    }

    /// <summary>
    /// The function that gets called on update while the Immobile state is active.
    /// So we can do some work in here that is only relevant to this activity.
    /// </summary>
    /// <param name="user"> The owner of this state. </param>
    public override void Execute(Player user)
    {
        // The infinite timer is never counted down, so only a change to the death state can leave
        // it, since IsReadyToExit needs the timer at or below zero.
        if (user.ImmobileTimer == float.PositiveInfinity)
        {
            user.PlayerUI.SpellbarGroup.alpha = 0;
            if(GameManager.Cursor.CursorProjSim != null)
            {
                GameManager.Cursor.CursorProjSim.gameObject.SetActive(false);
            }
            else if(GameManager.Cursor.CursorStrikeTrapSim != null)
            {
                GameManager.Cursor.CursorStrikeTrapSim.gameObject.SetActive(false);
            }
        }
        else
        {
            user.ImmobileTimer -= Time.deltaTime;

            if (user.ImmobileTimer <= 0)
            {
                // The state asks for the change itself once the timer runs out, and IsReadyToExit
                // then allows it because the timer is at or below zero.
                user.MachineInstance.ChangeState(PlayerDefault.Instance, user);
            }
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
        user.RBody.constraints = RigidbodyConstraints2D.FreezeRotation;
        // This goes through GameManager.Player rather than user, so it assumes that object is the
        // same player.
        GameManager.Player.PlayerUI.SpellbarGroup.alpha = 1;
    }

    /// <summary>
    /// Parameterless override version of IsReadyToExit. 
    /// </summary>
    /// <param name="user"> The owner of this state. </param>
    /// <param name="targetState"> The state we want to switch into. </param>
    /// <returns> True if we can transition, false otherwise. </returns>
    public override bool IsReadyToExit(Player user, State targetState)
    {
        if (targetState == PlayerDead.Instance)
        {
            return true;
        }
        return user.ImmobileTimer <= 0;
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
        StateType = typeof(PlayerImmobile);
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
        Instance = this;
        return Instance;
    }
    #endregion
}
