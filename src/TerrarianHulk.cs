/*
 * Walking state of the transformed Terrarian. Every frame it steers toward the player. Once the
 * player is within attack range it switches to the punch, and after chargeTime it switches to the
 * charge. The punch and charge return here, and the talk state stores collider data on this asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TerrarianHulk", menuName = "States/TerrarianHulk", order = 1)]
public class TerrarianHulk : EnemyStates
{
    [SerializeField]
    private string stateName = "TerrarianHulk";
    [SerializeField]
    private float chargeTime;
    /// <summary>
    /// Stored on the shared asset rather than per enemy, so all enemies in this state share one
    /// countdown.
    /// </summary>
    private float chargeTimer;
    /// <summary>
    /// Holds the capsule's size at [0] and offset at [1] before transformation, written by
    /// TerrarianTalk.TerrarianTransformed. It is not serialized, so it is never saved into the
    /// asset.
    /// </summary>
    [System.NonSerialized]
    internal Vector2[] OldSizeAndOffsets;

    public static TerrarianHulk Instance { get; private set; }

    public override void Enter(Enemy user)
    {
        // Reset on every entry, so returning from a punch restarts the full countdown to the next
        // charge.
        chargeTimer = chargeTime;
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        user.Anim.Play("TerrarianTranformedWalk");
    }

    public override void Execute(Enemy user)
    {
        // The direction is the raw vector to the player, not normalized.
        user.Character.MoveDirection = GameManager.Player.transform.position - user.transform.position;
        user.Character.MoveSpeed = 5f;
        user.Character.MoveAccel = 10f;
        user.Character.Movement();
        chargeTimer -= Time.deltaTime;
        // The range check runs before the charge check, so both transitions can be requested in
        // the same frame.
        if (Vector2.Distance(GameManager.Player.transform.Pos2D(), user.transform.Pos2D()) <= user.MyInfo.AttackRange)
        {
            user.MachineInstance.ChangeState(TerrarianHulkPunch.Instance, user);
        }
        if (chargeTimer <= 0f)
        {
            user.MachineInstance.ChangeState(TerrarianHulkCharge.Instance, user);
        }
    }

    public override void Exit(Enemy user)
    {
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }

    public override void SetStateType()
    {
        StateType = typeof(TerrarianHulk);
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
