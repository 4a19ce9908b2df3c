/*
 * An additive enemy state that fires four static spells in an X pattern each time the special
 * attack timer runs out, then restarts the timer from TimeBetweenSpecialAttacks. The first volley
 * comes when the timer's current value runs out.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "StaticPulseCoil", menuName = "States/StaticPulseCoil", order = 1)]
public class StaticPulseCoil : EnemyStates, IAdditiveState<Enemy>
{
    [SerializeField] private string stateName = "StaticPulseCoil";

    [SerializeField] private SpellCast staticSpell;

    public static StaticPulseCoil Instance { get; private set; }

    public override void Execute(Enemy user)
    {
        user.SpecielAttackTimer -= Time.deltaTime;
        // The timer restarts only after it fires, so the volleys are spaced one full interval
        // apart.
        if (user.SpecielAttackTimer <= 0)
        {
            user.SpecielAttackTimer = user.MyInfo.TimeBetweenSpecialAttacks;
            Vector2 vector2 = new Vector2(1, 0);
            // The integer overload of Random.Range excludes the maximum, so the offset falls
            // between -44 and 43. One offset is shared by all four casts, so they stay 90 apart.
            // For the first cast, the angle runs from 1 to 88.
            float randomRotationOfStaticPoints = Random.Range(-44, 44);
            // Each target is the user's position plus (1, 0) rotated by the angle.
            staticSpell.CastSpell(user.transform.position, user.transform.Pos2D() + vector2.Rotate(45.00f + randomRotationOfStaticPoints), user, user.transform);
            staticSpell.CastSpell(user.transform.position, user.transform.Pos2D() + vector2.Rotate(135.00f + randomRotationOfStaticPoints), user, user.transform);
            staticSpell.CastSpell(user.transform.position, user.transform.Pos2D() + vector2.Rotate(225.00f + randomRotationOfStaticPoints), user, user.transform);
            staticSpell.CastSpell(user.transform.position, user.transform.Pos2D() + vector2.Rotate(315.00f + randomRotationOfStaticPoints), user, user.transform);
        }
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // Never blocks a transition.
        return true;
    }

    public override void SetStateType() { StateType = typeof(StaticPulseCoil); }
    public override void SetStateName() { StateName = stateName; }
    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
