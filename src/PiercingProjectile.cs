/*
 * On each hit, decides whether the projectile passes through the enemy by setting PierceEnemy on
 * the event args after a chance roll.
 */
using UnityEngine;
/// <summary>
/// Script to pierce through enemies on projectile spells with chance
/// </summary>
public class PiercingProjectile : SpellEffect
{
    bool playerPierce;

    ProjectileSpellObject s;

    PierceState state;

    void Start()
    {
        s = (ProjectileSpellObject)spell;
        s.ProjectileRunes.Add(Piercing);
    }

    void OnEnable()
    {
        if (s != null)
            state = PierceState.None;
    }

    void Piercing(object sender, CustomEventArgs e)
    {
        if (state != PierceState.DoneLastPierce && Random.value <= chance)
        {
            // A successful roll moves the state from None to Pierced only when delegateToInvokeIf4
            // is set; otherwise it goes to DoneLastPierce. Once the state is DoneLastPierce, every
            // later hit sets PierceEnemy false until OnEnable resets the state.
            if (delegateToInvokeIf4 != null && state == PierceState.None)
                state = PierceState.Pierced;
            else
                state = PierceState.DoneLastPierce;

            if (e != null)
                e.PierceEnemy = true;
        }
        else if (e != null)
            e.PierceEnemy = false;
    }
}
