using UnityEngine;

/// <summary>
/// Default immobile status state of enemies. Inherits from <see cref="EnemyStatusStates"/>
/// that contains basic methods for status state with timer.
/// </summary>
[CreateAssetMenu(fileName = "EnemyRooted", menuName = "States/EnemyRooted", order = 1)]
public class EnemyRooted : EnemyStatusStates
{
    /// <summary>
    /// Shared by every rooted enemy, but it is overwritten before each use within a single Execute.
    /// </summary>
    private float distFromTarget;
    /// <summary>
    /// Attack and special attack may interrupt the root; see IsReadyToExit.
    /// </summary>
    private System.Type interruptionType1 = typeof(EnemyAttack);
    private System.Type interruptionType2 = typeof(EnemySpecialAttack);

    #region Properties

    //Static instance for singleton pattern
    public static EnemyRooted Instance { get; private set; }
    #endregion
    #region Methods

    /// <summary>
    /// Calls this method when state first enter
    /// </summary>
    public override void Enter(Enemy user)
    {
        user.AIPath.speed = 0;
        user.AIPath.canMove = false;
        user.AIPath.canSearch = false;
        // Marks which status state is holding the enemy; cleared once the root ends.
        user.ImmobilizedState = this;
        user.Stop();
        // Freezes position and rotation; Exit sets it back to rotation-only.
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeAll;
        base.Enter(user);
    }

    /// <summary>
    /// Calls this method every frame while state is Active
    /// </summary>
    public override void Execute(Enemy user)
    {
        // This counts down even while an attack has taken over, since the attacks also read and
        // decrement it.
        user.ImmobilizedTimer -= Time.deltaTime;

        distFromTarget = Vector2.Distance(user.transform.Pos2D(), user.Target);
        //If target is too close to do a Special attack, then do a Special Attack
        if (user.MyInfo.HasSpecialAttack && user.TimerBetweenSpecials <= 0 && distFromTarget <= user.MyInfo.SpecialAttackRange)
        {
            user.MachineInstance.ChangeState<EnemySpecialAttack>(user);
            return;
        }

        //If target is too close to do a Attack, then do a Attack
        if (distFromTarget <= user.MyInfo.AttackRange && user.TimerBetweenAttacks <= 0)
        {
            // With no return here, the timeout check below can still request Movement in the same
            // frame.
            user.MachineInstance.ChangeState<EnemyAttack>(user);
        }

        //When timer is done
        if(user.ImmobilizedTimer <= 0)
        {
            user.MachineInstance.ChangeState<EnemyMovement>(user);
            user.ImmobilizedState = null;
        }
    }

    /// <summary>
    /// Calls this method when state exits
    /// </summary>
    public override void Exit(Enemy user)
    {
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        // Base exit cleanup runs only once the root has actually expired, not when an attack
        // interrupts it early.
        if (user.ImmobilizedTimer <= 0)
        {
            base.Exit(user);
        }
    }

    /// <summary>
    /// You can use this method to prevent state from exiting even if you are calling ChangeState
    /// </summary>
    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        //Intentionally ignoring attack state and specialattack because otherwise the entiry special attack would be interrupted otherwise
        if(targetState.StateType == typeof(EnemyStatusStates) || targetState.StateType == interruptionType1 || targetState.StateType==interruptionType2 || targetState == EnemyDeath.Instance)
        {
            return true;
        }

        // Any other state change is refused until the root timer runs out.
        return user.ImmobilizedTimer <= 0;
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
    #endregion
}
