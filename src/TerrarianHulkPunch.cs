/*
 * Punch state of the transformed Terrarian. It roots the enemy, checks for a hit once after
 * damageTime, and returns to the walking state after attackTime. Leaving early is only allowed
 * toward the talk or boss-spawn states.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TerrarianHulkPunch", menuName = "States/TerrarianHulkPunch", order = 1)]
public class TerrarianHulkPunch : EnemyStates
{
    [SerializeField]
    private string stateName = "TerrarianHulkPunch";
    [SerializeField]
    private float attackTime = 1f;
    [SerializeField]
    private float damageTime = 0.5f;
    private float attackTimer;
    private float damageTimer;

    public static TerrarianHulkPunch Instance { get; private set; }

    public override void Enter(Enemy user)
    {
        attackTimer = attackTime;
        damageTimer = damageTime;
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
        user.Anim.Play("TerrarianPunch");
    }

    public override void Execute(Enemy user)
    {
        attackTimer -= Time.deltaTime;
        damageTimer -= Time.deltaTime;
        if (damageTimer <= 0f)
        {
            // Setting the timer to infinity makes the hit check run only once per punch.
            damageTimer = Mathf.Infinity;
            // Damage applies only if the player is still in range at the hit moment. With the
            // defaults, the check happens at 0.5 seconds and the return to walking at 1 second.
            if (Vector2.Distance(GameManager.Player.transform.Pos2D(), user.transform.Pos2D()) <= user.MyInfo.AttackRange)
            {
                GameManager.Player.TakeDamage(user.MyInfo.AttackDamage, user, false);
            }
        }
        if (attackTimer <= 0f)
        {
            user.MachineInstance.ChangeState(TerrarianHulk.Instance, user);
        }
    }

    public override void Exit(Enemy user)
    {
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return attackTimer <= 0f || targetState == TerrarianTalk.Instance || targetState == BossSpawn.Instance;
    }

    public override void SetStateType()
    {
        StateType = typeof(TerrarianHulkPunch);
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
