/*
 * A special attack state for an enemy. It hides the health bar, turns on pathfinding at the
 * enemy's normal move speed and starts a sound unless that group is already playing. Execute
 * counts down the special attack timers and requests EnemyAttack once half a second remains.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

[CreateAssetMenu(fileName = "PolarCharmeleonSpecial", menuName = "States/PolarCharmeleonSpecial", order = 1)]
public class PolarChameleonSpecial : EnemySpecialAttack
{
    public static PolarChameleonSpecial Instance { get; private set; }

    public override void Enter(Enemy user)
    {
        user.EnemyHealthbar.Hide();
        user.AIPath.canMove = true;
        user.AIPath.canSearch = true;
        user.AIPath.speed = user.MyInfo.MoveSpeed;

        if (!MasterAudio.IsSoundGroupPlaying("Polar_Chameleon_SA_1"))
            MasterAudio.PlaySound("Polar_Chameleon_SA_1");
    }
    public override void Execute(Enemy user)
    {
        user.SpecielAttackTimer -= Time.deltaTime;
        user.SpecielAttackDamageDelayTimer -= Time.deltaTime;
        if (user.SpecielAttackTimer <= 0.5f)
        {
            // The change is requested at 0.5 s remaining. IsReadyToExit only agrees for other
            // targets once the timer is at 0 or below.
            user.MachineInstance.ChangeState<EnemyAttack>(user);
        }
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // Stun and death always pass.
        if (targetState == EnemyStunned.Instance || targetState == EnemyDeath.Instance)
        {
            return true;
        }
        return user.SpecielAttackTimer <= 0f;
    }


    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
