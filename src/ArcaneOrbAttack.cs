/*
 * Ranged enemy attack. It turns the user to face its target and, after the damage delay, fires one
 * orb projectile at the target position carrying the attack damage and a five-second lifetime.
 * When the attack timer ends, the state returns to movement, or goes to the rooted state if the
 * immobilize timer is still running. Any transition out is allowed.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ArcaneOrbAttack", menuName = "States/ArcaneOrbAttack", order = 1)]
public class ArcaneOrbAttack : EnemyAttack
{
    public static ArcaneOrbAttack Instance { get; private set; }

    [SerializeField]
    Projectile arcaneOrbProjectilePrefab = default;

    public override void Execute(Enemy user)
    {
        // Flipping scale.x mirrors the enemy: +1 when the target is at or to the right of it, -1
        // when the target is to its left.
        if (user.Target.x >= user.transform.position.x)
        {
            Vector3 scale = user.transform.localScale;
            scale.x = 1;
            user.transform.localScale = scale;
        }
        else
        {
            Vector3 scale = user.transform.localScale;
            scale.x = -1;
            user.transform.localScale = scale;
        }
        user.AttackTimer -= Time.deltaTime;
        user.AttackDamageDelayTimer -= Time.deltaTime;

        // Clearing CanAttack limits each attack to a single projectile.
        if (user.AttackDamageDelayTimer <= 0 && user.CanAttack)
        {
            user.CanAttack = false;
            Projectile projectile = Instantiate(arcaneOrbProjectilePrefab) as Projectile;
            projectile.transform.position = user.transform.position;
            // Target is a Vector2, so TargetPos gets a z of 0.
            projectile.TargetPos = (Vector3)user.Target;
            projectile.Damage = user.MyInfo.AttackDamage;
            projectile.AliveTime = 5f;
            projectile.sender = user;
        }

        if (user.AttackTimer <= 0 && user.ImmobilizedTimer <= 0)
        {
            user.MachineInstance.ChangeState<EnemyMovement>(user);
        }

        else if (user.AttackTimer <= 0 && user.ImmobilizedTimer > 0)
        {
            user.MachineInstance.ChangeState(EnemyRooted.Instance, user);
        }
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
