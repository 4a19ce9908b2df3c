using UnityEngine;

[CreateAssetMenu(fileName = "EnemyRespawn", menuName = "States/EnemyRespawn", order = 1)]
public class EnemyRespawn : EnemyStates
{
    [SerializeField]
    private string stateName = "EnemyRespawn";

    #region Properties

    //Static instance for singleton pattern
    public static EnemyRespawn Instance { get; private set; }
    #endregion

    #region Methods

    /// <summary>
    /// Calls this method when state first enter
    /// </summary>
    public override void Enter(Enemy user)
    {
        // Reactivates the object first so the following component calls act on a live enemy.
        user.gameObject.SetActive(true);
        // Heals by the full maximum so any remaining health is topped up.
        user.Health.Heal(user.MaxHealth);
        user.GetComponent<Collider2D>().enabled = true;
        user.EnemyHealthbar.gameObject.SetActive(true);

    }

    /// <summary>
    /// Calls this method every frame while state is Active
    /// </summary>
    public override void Execute(Enemy user)
    {
        // Respawn lasts only one frame; its whole effect happens in Enter.
        user.MachineInstance.ChangeState<EnemyMovement>(user);
    }

    /// <summary>
    /// Calls this method when state exits
    /// </summary>
    public override void Exit(Enemy user)
    {
    }

    /// <summary>
    /// You can use this method to prevent state from exiting even if you are calling ChangeState
    /// </summary>
    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }

    /// <summary>
    /// Set the type for the state
    /// </summary>
    public override void SetStateType()
    {
        StateType = typeof(EnemyRespawn); 
    }

    /// <summary>
    /// Set the name for the state, calls every time State created
    /// </summary>
    public override void SetStateName()
    {
        StateName = stateName;
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
    #endregion
}
