using UnityEngine;
/// <summary>
/// Default stun status state of enemies. Inherits from <see cref="EnemyStatusStates"/>
/// that contains basic methods for status state with timer.
/// </summary>
[CreateAssetMenu(fileName = "EnemyStunned", menuName = "States/EnemyStunned", order = 1)]
public class EnemyStunned : EnemyStatusStates
{
    #region Properties

    //Static instance for singleton pattern
    public static EnemyStunned Instance { get; private set; }
    #endregion
    #region Methods

    /// <summary>
    /// Calls this method when state first enter
    /// </summary>
    public override void Enter(Enemy user)
    {
        user.AIPath.canMove = false;
        user.AIPath.canSearch = false;
        user.AIPath.speed = 0;
        user.Stop();
        user.Anim.SetFloat("Vertical", 0);
        user.Anim.SetFloat("Horizontal", 0);
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeAll;
        base.Enter(user);
    }

    /// <summary>
    /// Calls this method every frame while state is Active
    /// </summary>
    public override void Execute(Enemy user)
    {
        user.ImmobilizedTimer -= Time.deltaTime;
        if(user.ImmobilizedTimer <= 0)
        {
            user.MachineInstance.ChangeState<EnemyMovement>(user);
        }
    }

    /// <summary>
    /// Calls this method when state exits
    /// </summary>
    public override void Exit(Enemy user)
    {
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        base.Exit(user);
    }

    /// <summary>
    /// You can use this method to prevent state from exiting even if you are calling ChangeState
    /// </summary>
    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // Only death, freeze or gravity pull can break a stun early.
        if(targetState==EnemyDeath.Instance || targetState == EnemyFrozen.Instance || targetState == EnemyGravityPull.Instance)
        {
            return true;
        }
        return user.ImmobilizedTimer <= 0;
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
    #endregion
}
