using UnityEngine;

/// <summary>
/// Dash that rotates the whole transform to face the direction of travel and plays FireDash. Its
/// duration, speed and acceleration come from the asset.
/// </summary>
[CreateAssetMenuAttribute(fileName = "PlayerFlameDash", menuName = "States/PlayerFlameDash", order = 1)]
public class PlayerFlameDash : PlayerStates
{
    #region Properties
    [SerializeField] private string stateName = "PlayerFlameDash";
    [SerializeField] private float dashTime = 0.5f;
    [SerializeField] private float dashSpeed = 40f;
    [SerializeField] private float dashAccel = 400f;

    private float angle;        
    private Vector3 oldPos;
    private Vector2 dashVec;
    private float dashTimer;

    public static PlayerFlameDash Instance { get; private set; }
    #endregion

    #region PlayerFlameDash

    /// <summary>
    /// The function that gets called if we want to transition to the FlameDashing state.
    /// So we can do some work in here that is only relevant to this activity.
    /// </summary>
    /// <param name="user"> The owner of this state. </param>
    public override void Enter(Player user)
    {
        dashTimer = dashTime;
        user.Dashing = true;
        dashVec = PlayerActions.Instance.Move.LastValue.normalized;
        if (dashVec == Vector2.zero)
        {
            dashVec = new Vector2(1, 0);
        }
        angle = Mathf.Atan2(dashVec.y, dashVec.x) * Mathf.Rad2Deg ;
        // The sprite is forced to face right because the rotation below carries the direction.
        // Without this, a left flip plus the rotation would turn the dash the wrong way.
        user.Character.Flip(1);
        user.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
        if (UnityEngine.SceneManagement.SceneManager.GetSceneAt(1).name != "Arena")
        {
            user.gameObject.layer = 0;
        }
        else
        {
            user.gameObject.layer = 12;
        }

    }

    /// <summary>
    /// The function that gets called on update while the FlameDashing state is active.
    /// So we can do some work in here that is only relevant to this activity.
    /// </summary>
    /// <param name="user"> The owner of this state. </param>
    public override void Execute(Player user)
    {
        // The flip lock is set again every frame so that Movement cannot undo the forced facing.
        user.Character.IgnoreFlip = true;
        dashTimer -= Time.deltaTime;
        user.Animator.Play("FireDash");



        user.Character.MoveDirection = dashVec;


        user.Character.MoveSpeed = dashSpeed;
        user.Character.MoveAccel = dashAccel;


        user.Character.Movement();
    }

    /// <summary>
    /// The function that gets called if we want to transition from the current
    /// to some other state. Can be used to do clean-up stuff related to the state.
    /// Same as Idle.
    /// </summary>
    /// <param name="user"> The owner of this state. </param>
    public override void Exit(Player user)
    {
        user.Dashing = false;
        user.Character.IgnoreFlip = false;
        user.transform.localRotation = Quaternion.identity;
        angle = Mathf.Atan2(dashVec.y, dashVec.x) * Mathf.Rad2Deg;
        // Leftover speed is clamped to 12, the default move speed, so the player keeps its
        // direction without keeping dash speed. If the velocity is zero it stays zero.
        user.Character.Velocity = user.Character.Velocity.normalized * 12;
        user.gameObject.layer = 10;
        if (angle >= -45 && angle <= 45)
        {
            user.Animator.Play("IdleRight");
            user.Character.Flip(1);
        }
        else if (angle >= 45 && angle <= 135)
        {
            user.Animator.Play("IdleBack");
        }
        else if (angle >= 135 || angle <= -135)
        {
            user.Animator.Play("IdleRight");
            user.Character.Flip(-1);
        }
        else if (angle >= -135 && angle <= -45)
        {
            user.Animator.Play("IdleFront");
        }
    }

    /// <summary>
    /// Parameterless override version of IsReadyToExit. 
    /// </summary>
    /// <param name="user"> The owner of this state. </param>
    /// <param name="targetState"> The state we want to switch into. </param>
    /// <returns> True if we can transition, false otherwise. </returns>
    public override bool IsReadyToExit(Player user, State targetState)
    {
        // Only death interrupts a fire dash, unlike PlayerDash, which also lets immobilisation
        // through.
        if (targetState == PlayerDead.Instance)
        {
            return true;
        }
        return dashTimer < 0;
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
        StateType = typeof(PlayerFlameDash);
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
