/*
 * Charge state of the transformed Terrarian. While it runs, it casts a meteor strike at the player
 * every timeBetweenMeteorSpawn seconds. For followTime seconds it slowly bends its move direction
 * toward the player, then keeps moving in the last direction. Nothing in this state ends the
 * charge. Another state must switch it, and on exit the charge collision component is disabled.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TerrarianHulkCharge", menuName = "States/TerrarianHulkCharge", order = 1)]
public class TerrarianHulkCharge : EnemyStates
{
    [SerializeField]
    private string stateName = "TerrarianHulkCharge";
    [SerializeField]
    private SpellCast meteorStrike;
    [SerializeField]
    private float timeBetweenMeteorSpawn = 0.6f;
    [SerializeField]
    private float followTime = 2f;
    private float followTimer;
    private float timerBetweenMeteorSpawn;
    /// <summary>
    /// Fetched from the enemy on every entry, with stun-on-hit turned on there.
    /// </summary>
    private TerrarianChargeCollision colHandler;

    public static TerrarianHulkCharge Instance { get; private set; }

    public override void Enter(Enemy user)
    {
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        // A tiny positive value makes the first meteor fire on the first Execute frame. Zero would
        // skip the countdown branch and no meteor would ever fire.
        timerBetweenMeteorSpawn = 0.00001f;
        followTimer = followTime;
        colHandler = user.GetComponent<TerrarianChargeCollision>();
        colHandler.DoStun = true;
        user.Anim.Play("TerrarianChargeStart");
    }

    public override void Execute(Enemy user)
    {
        // Once the timer is reloaded it stays positive, so meteors keep coming every 0.6 seconds
        // by default until the state is left.
        if (timerBetweenMeteorSpawn > 0f)
        {
            timerBetweenMeteorSpawn -= Time.deltaTime;
            if (timerBetweenMeteorSpawn <= 0f)
            {
                meteorStrike.CastSpell(user.transform.Pos2D(), GameManager.Player.transform.Pos2D(), user, user.transform, true);
                timerBetweenMeteorSpawn = timeBetweenMeteorSpawn;
            }
        }
        if (followTimer > 0f)
        {
            followTimer -= Time.deltaTime;
            // Lerping by deltaTime/10 turns the direction slowly, about 1/600 of the gap per frame
            // at 60 fps, so the player can sidestep the charge.
            user.Character.MoveDirection = Vector2.Lerp(user.Character.MoveDirection, GameManager.Player.transform.position - user.transform.position, Time.deltaTime / 10f);
            user.Character.MoveSpeed = 8f;
            user.Character.MoveAccel = 12f;
        }
        else
        {
            user.Character.MoveSpeed = 8f;
            user.Character.MoveAccel = 12f;
        }
        user.Character.Movement();
    }

    public override void Exit(Enemy user)
    {
        colHandler.enabled = false;
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }

    public override void SetStateType()
    {
        StateType = typeof(TerrarianHulkCharge);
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
