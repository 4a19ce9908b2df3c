using UnityEngine;

/// <summary>
/// Ordinary movement state, and the source of the MoveReact dead-zone that PlayerChanneling also
/// uses. It never blocks leaving.
/// </summary>
[CreateAssetMenuAttribute(fileName = "PlayerDefault", menuName = "States/PlayerDefault", order = 1)]
public class PlayerDefault : PlayerStates
{
    #region Properties
    [SerializeField] private string stateName = "PlayerDefault";
    public float MoveReact { get { return moveReact; }}
    [SerializeField] private float moveReact = 0.1f;
    private Vector2 movement = Vector2.zero;

    public static PlayerDefault Instance { get; private set; }

    public Vector2 Movement
    {
        get { return movement; }
        set { movement = value; }
    }

    #endregion
    
    #region PlayerDefault

    /// <summary>
    /// The function that gets called if we want to transition to the Default state.
    /// So we can do some work in here that is only relevant to this activity.
    /// </summary>
    /// <param name="user"> The owner of this state. </param>
    public override void Enter(Player user)
    {

    }

    /// <summary>
    /// The function that gets called on update while the Default state is active.
    /// So we can do some work in here that is only relevant to this activity.
    /// </summary>
    /// <param name="user"> The owner of this state. </param>
    public override void Execute(Player user)
    {
        if (UnitySingleton<GameManager>.Instance.AllowMovement)
        {
            // Each axis is counted only beyond the moveReact dead-zone of ±0.1, so a stick at 0.05
            // adds nothing.
            if (PlayerActions.Instance.Move.Y > moveReact || (PlayerActions.Instance.Move.Y < -moveReact))
            {
                movement.y += PlayerActions.Instance.Move.Y;

            }

            if (PlayerActions.Instance.Move.X > moveReact || (PlayerActions.Instance.Move.X < -moveReact))
            {
                movement.x += PlayerActions.Instance.Move.X;

            }



            if (UnitySingleton<UIManager>.Instance.EnabledDialouge && UnitySingleton<GameManager>.Instance.AllowMovement)
            {
                user.Character.MoveDirection = Movement;

               


                user.Character.MoveSpeed = 12f;
                user.Character.MoveAccel = 60f;

                user.Character.Movement();
                // Movement is cleared only after it has been applied. If dialogue blocks movement,
                // input keeps adding up across frames until it is applied.
                movement = Vector2.zero;
            }
        }
        else
        {
            // The freeze is never undone in this state. Some other state's Exit has to restore the
            // constraints.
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

    }

    /// <summary>
    /// Parameterless override version of IsReadyToExit. 
    /// </summary>
    /// <param name="user"> The owner of this state. </param>
    /// <param name="targetState"> The state we want to switch into. </param>
    /// <returns> True if we can transition, false otherwise. </returns>
    public override bool IsReadyToExit(Player user, State targetState)
    {
        return true;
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
        StateType = typeof(PlayerDefault);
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
