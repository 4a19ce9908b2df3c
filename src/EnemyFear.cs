/*
 * Makes an enemy flee straight away from the player until its fear timer runs out. Enter turns off
 * pathfinding and attacking and drives the enemy through its character movement instead. Execute
 * steers it away each frame and returns it to movement at zero. Exit restores the enemy's speed
 * and its ability to attack.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyFear", menuName = "States/EnemyFear", order = 1)]
public class EnemyFear : EnemyStatusStates
{
    public static EnemyFear Instance { get; private set; }

    public override void Enter(Enemy user)
    {
        if (user.TargetMachine != MachineMarker.ArcaneOrb)
        {
            user.MoveSpeed = user.MyInfo.MoveSpeed * 2;
        }

        user.AIPath.speed = 0;
        user.AIPath.canSearch = false;
        user.AIPath.canMove = false;

        user.Character.MoveAccel = user.MyInfo.MoveAccel;
        user.Character.MoveSpeed = user.MyInfo.MoveSpeed;
        user.CanAttack = false;

        base.Enter(user);
    }

    public override void Execute(Enemy user)
    {
        user.FearTimer -= Time.deltaTime;
        // This vector points toward the player; negating it on the next line points the enemy
        // directly away.
        user.Character.MoveDirection = GameManager.Player.transform.Pos2D() - user.transform.Pos2D();
        user.Character.MoveDirection *= -1;
        user.Character.Movement();

        if(user.FearTimer <= 0)
        {
            user.MachineInstance.ChangeState<EnemyMovement>(user);
        }
    }

    public override void Exit(Enemy user)
    {
        user.MoveSpeed = user.MyInfo.MoveSpeed;
        user.CanAttack = true;
        base.Exit(user);
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // Reads as (a status state other than blind or rooted) or death, because && binds before
        // ||. Those targets may cut the fear short; any other target waits for the timer.
        if (targetState.StateType == typeof(EnemyStatusStates) &&
            targetState != EnemyBlind.Instance &&
            targetState != EnemyRooted.Instance ||
            targetState == EnemyDeath.Instance)
        {
            return true;
        }

        if (user.FearTimer <= 0)
        {
            return true;
        }
        return false;
    }

    public override State SetStateInstance()
    {
        Instance = this;

        return Instance;
    }
}
