/*
 * Blind status: the enemy stumbles towards the player at 80 percent speed along a heading that
 * drifts by a random amount each frame. Once ImmobilizedTimer runs out, it returns to
 * EnemyMovement.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyBlind", menuName = "States/EnemyBlind", order = 1)]
public class EnemyBlind : EnemyStatusStates
{
    public static EnemyBlind Instance { get; private set; }
    [SerializeField]
    private float rotationDegreesMin;
    [SerializeField]
    private float rotationDegreesMax;

    public override void Enter(Enemy user)
    {
        user.Character.MoveAccel = user.MyInfo.MoveAccel;
        user.Character.MoveSpeed = user.MyInfo.MoveSpeed * .8f;
        user.ReferenceState = this;
        base.Enter(user);
    }

    public override void Execute(Enemy user)
    {
        user.ImmobilizedTimer -= Time.deltaTime;
        // The offset accumulates, so with a range of -10 to 10 the heading can wander far from the
        // player over many frames; Exit resets it to zero.
        user.TargetRotationDegrees += Random.Range(rotationDegreesMin, rotationDegreesMax);
        user.Character.MoveDirection = GameManager.Player.transform.Pos2D() - user.transform.Pos2D();
        user.Character.MoveDirection = Utils.RotateVector(user.Character.MoveDirection, user.TargetRotationDegrees);
        if (user.ImmobilizedTimer <= 0.0f)
        {
            user.MachineInstance.ChangeState<EnemyMovement>(user);
        }
        //movement
        user.Character.Movement();
    }

    public override void Exit(Enemy user)
    {
        user.MoveSpeed = 0.0f;
        user.ReferenceState = null;
        user.TargetRotationDegrees = 0;
        base.Exit(user);
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // Other status states except EnemyRooted, any attack, and death may interrupt; otherwise
        // the blindness must expire.
        if ((targetState.StateType == typeof(EnemyStatusStates) && targetState != EnemyRooted.Instance) || (targetState.StateType == typeof(EnemyAttack) || targetState == EnemyDeath.Instance))
        {
            return true;
        }
        return user.ImmobilizedTimer <= 0.0f;
    }

    #region Sets
    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
    #endregion

}
