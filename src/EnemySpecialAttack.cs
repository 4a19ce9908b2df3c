/*
 * Base for an enemy's special-attack state. Entry pins the enemy in place. Exit gives movement
 * back, lets the enemy attack again, rolls a randomized cooldown and reloads both special-attack
 * timers. The next entry then finds its timers already set.
 */
using UnityEngine;

public abstract class EnemySpecialAttack : EnemyStates
{
    [SerializeField]
    private string stateName = "EnemySpecialAttack";
    public override void SetStateName() => StateName = stateName;


    public override void SetStateType() => StateType = typeof(EnemySpecialAttack);

    public override void Enter(Enemy user)
    {
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePosition;
    }
    public override void Exit(Enemy user)
    {
        user.CanAttack = true;
        // Random.Range with floats includes both ends, so the cooldown is the configured gap plus
        // 0.1 to 1.9 seconds.
        user.TimerBetweenSpecials = user.MyInfo.TimeBetweenSpecialAttacks + Random.Range(0.1f, 1.9f);
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        // Timers are scaled by animation speed. For example, a 2-second animation at speed 2 gives
        // 1 second. A speed of 0 would give infinity.
        user.SpecielAttackTimer = user.MyInfo.SpecialAttackAnimationTime / user.AnimationSpeed;
        user.SpecielAttackDamageDelayTimer = user.MyInfo.SpecielAttackAnimationDamageDelay / user.AnimationSpeed;
    }
}
