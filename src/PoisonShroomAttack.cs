/*
 * An enemy attack state that roots the enemy, plays its attack animation and spawns one poison
 * object at its position once the damage delay runs out. When both the attack and immobilized
 * timers have run out, it moves the enemy back to movement. Exit refills the timers from MyInfo,
 * scaled by animation speed, so the next entry starts fresh.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PoisonShroomAttack", menuName = "States/PoisonShroomAttack", order = 1)]
public class PoisonShroomAttack : EnemyStates
{
    [SerializeField] private string stateName = "PoisonShroomAttack";
    [SerializeField] private PoisonPlayer shroom;
    public static PoisonShroomAttack Instance { get; private set; }

    public override void Enter(Enemy user)
    {
        user.Anim.Play("AttackRight");
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
    }
    public override void Execute(Enemy user)
    {
        // This also counts down while attacking, so a stun received during the attack shortens
        // here.
        user.ImmobilizedTimer -= Time.deltaTime;
        user.AttackTimer -= Time.deltaTime;

        user.AttackDamageDelayTimer -= Time.deltaTime;
        // CanAttack limits the spawn to one per entry. Exit sets it back to true.
        if (user.AttackDamageDelayTimer <= 0f && user.CanAttack)
        {
            user.CanAttack = false;
            PoisonPlayer pPlayer = Instantiate(shroom) as PoisonPlayer;
            pPlayer.transform.position = user.transform.position;
        }

        // Returning to movement needs both timers expired. If the enemy is still immobilized and
        // ReferenceState is set, that state is requested instead.
        if (user.AttackTimer <= 0f && user.ImmobilizedTimer <= 0f)
        {
            user.MachineInstance.ChangeState<EnemyMovement>(user);
        }
        else if (user.ImmobilizedTimer > 0 && user.ReferenceState)
        {
            user.MachineInstance.ChangeState(user.ReferenceState, user);
        }
    }

    public override void Exit(Enemy user)
    {
        user.CanAttack = true;
        user.TimerBetweenAttacks = user.MyInfo.TimeBetweenAttacks;
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        // Dividing by AnimationSpeed shortens the timers: a 1.2 s animation at speed 2 gives 0.6
        // s.
        user.AttackTimer = user.MyInfo.AttackAnimationTime / user.AnimationSpeed;
        user.AttackDamageDelayTimer = user.MyInfo.AttackAnimationDamageDelay / user.AnimationSpeed;
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // Death and spawning always pass. Any other target waits for AttackTimer.
        if (targetState == EnemyDeath.Instance || targetState == EnemySpawning.Instance)
        {
            return true;
        }
        return user.AttackTimer <= 0f;
    }


    /// <summary>
    /// The state registers its StateType as EnemyAttack, not as this class.
    /// </summary>
    public override void SetStateType() { StateType = typeof(EnemyAttack); }
    public override void SetStateName() { StateName = stateName; }
    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
