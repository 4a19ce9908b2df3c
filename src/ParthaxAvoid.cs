/*
 * Additive dodge state for the Parthax boss. While the player is channeling, it picks one of eight
 * directions and moves the boss that way for 1.5 seconds with pathfinding turned off. When the
 * timer runs out it stops the boss.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "ParthaxAvoid", menuName = "States/ParthaxAvoid", order = 1)]
public class ParthaxAvoid : EnemyStates, IAdditiveState<Enemy>
{
    [SerializeField] string stateName = "ParthaxAvoid";
    [System.NonSerialized] float movementTimer;
    [System.NonSerialized] Vector2[] directions = 
    {
        new Vector2(1, 0),
        new Vector2(1, 1),
        new Vector2(1, -1),
        new Vector2(0, 1),
        new Vector2(0, -1),
        new Vector2(-1, 1),
        new Vector2(-1, -1),
        new Vector2(-1, 0)
    };

    public static ParthaxAvoid Instance { get; private set; }

    public override void Enter(Enemy user)
    {
        // Starting at 0 allows a dodge on the first Execute. If the player is not channeling, the
        // 0 still passes the >= 0 check, so one frame of Movement runs before Stop takes over.
        movementTimer = 0;
    }

    public override void Execute(Enemy user)
    {
        // A new dodge starts only after the previous timer has dropped to zero or below.
        if (GameManager.Player.ActiveState == PlayerChanneling.Instance && movementTimer <= 0)
        {
            user.AIPath.canMove = false;
            user.AIPath.canSearch = false;
            user.AIPath.speed = 0;
            user.Character.MoveDirection = directions[Random.Range(0, directions.Length)];
            movementTimer = 1.5f;
        }

        if (movementTimer >= 0)
        {
            movementTimer -= Time.deltaTime;
            user.Character.MoveSpeed = user.MyInfo.MoveSpeed;
            user.Character.MoveAccel = user.MyInfo.MoveAccel;
            user.Character.Movement();
        }
        else
        {
            user.Stop();
        }
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }

    public override void SetStateType()
    {
        StateType = typeof(ParthaxAvoid);
    }

    public override void SetStateName()
    {
        StateName = stateName;
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
