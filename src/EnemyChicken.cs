/*
 * Turns an enemy into a chicken that wanders around the player with a randomly drifting heading.
 * Enter counts the event for an achievement stat, stops pathfinding and halves the collider. Exit
 * doubles the collider back, so the two must run in pairs to restore the original size.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyChicken", menuName = "States/EnemyChicken", order = 1)]
public class EnemyChicken : EnemyStatusStates
{
    public static EnemyChicken Instance { get; private set; }
    [SerializeField]
    private float rotationDegreesMin;
    [SerializeField]
    private float rotationDegreesMax;

    public override void Enter(Enemy user)
    {

        SteamAchievements.Instance.UpdateStat("ChickenCount", 1);


        user.RigidBody2D.velocity = Vector2.zero;
        user.AIPath.speed = 0.0f;
        user.AIPath.canSearch = false;
        user.AIPath.canMove = false;
        user.Character.IgnoreFlip = false;
        user.Character.FacingRight = !user.Character.FacingRight;
        user.Character.MoveAccel = user.MyInfo.MoveAccel;
        user.Character.MoveSpeed = user.MyInfo.MoveSpeed * .8f;

        // A 1 by 2 box becomes 0.5 by 1 here and 1 by 2 again in Exit; colliders of other shapes
        // keep their size.
        if (user.Collider2D is BoxCollider2D)
        {
            (user.Collider2D as BoxCollider2D).size = (user.Collider2D as BoxCollider2D).size / 2;
        }

        else if (user.Collider2D is CircleCollider2D)
        {
            (user.Collider2D as CircleCollider2D).radius = (user.Collider2D as CircleCollider2D).radius / 2;
        }
    }

    public override void Execute(Enemy user)
    {
        // Unlike EnemyBlind there is no timer here, so the chicken keeps wandering until the state
        // is changed from outside.
        user.TargetRotationDegrees += Random.Range(rotationDegreesMin, rotationDegreesMax);
        user.Character.MoveDirection = GameManager.Player.transform.Pos2D() - user.transform.Pos2D();
        user.Character.MoveDirection = Utils.RotateVector(user.Character.MoveDirection, user.TargetRotationDegrees);
        user.Character.Movement();
    }

    public override void Exit(Enemy user)
    {

        if (user.Collider2D is BoxCollider2D)
        {
            (user.Collider2D as BoxCollider2D).size = (user.Collider2D as BoxCollider2D).size * 2;
        }

        else if (user.Collider2D is CircleCollider2D)
        {
            (user.Collider2D as CircleCollider2D).radius = (user.Collider2D as CircleCollider2D).radius * 2;
        }
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // Every transition, death included, waits until user.Polymorphed is true.
        return user.Polymorphed;
    }

    public override void SetStateType()
    {
        // Registering as EnemyStatusStates lets checks such as EnemyChargeMovement's IsReadyToExit
        // treat the chicken like any other status state.
        StateType = typeof(EnemyStatusStates);
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
