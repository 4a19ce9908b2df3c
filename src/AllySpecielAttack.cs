/*
 * Base for an ally's special-attack state, giving the state its name and type. On entry it pins
 * the ally in place and loads both special-attack timers from the ally's info. On exit it allows
 * normal attacks again, restarts the cooldown between specials and lets the body move again.
 */
using UnityEngine;

public abstract class AllySpecielAttack : AllyStates
{
    [SerializeField]
    private string stateName = "RockGolemSlam";


    public override void SetStateName() => StateName = stateName;

    public override void Enter(Ally user)
    {
        // Position and rotation are both frozen here, and Exit releases only the position freeze.
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePosition;
        user.SpecielAttackTimer = user.MyInfo.SpecielAttackTime;
        user.SpecielAttackDamageDelayTimer = user.MyInfo.SpecielAttackDamageDelayTime;
    }
    public override void Exit(Ally user)
    {
        user.CanAttack = true;
        // The cooldown restarts only on exit, so a special that is interrupted early still waits
        // the full gap before the next one.
        user.TimerBetweenSpecials = user.MyInfo.TimeBetweenSpeciels;
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
    }
    public override void SetStateType() => StateType = typeof(AllySpecielAttack); 
}
