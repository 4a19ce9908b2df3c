/*
 * Multiplies each activated projectile's velocity by velocityModifier times chance, and forces the
 * modifier to 1.5 whenever delegateToInvokeIf4 is set.
 */
using UnityEngine;

/// <summary>
/// Script to change projectile speed
/// </summary>
public class FastTravel : SpellEffect
{
    [SerializeField, Range(1, 2)]
    float velocityModifier;

    ProjectileSpellObject s;

    void Start()
    {
        s = (ProjectileSpellObject)spell;
        s.ActivatingPlayerProjectile += Effect;
    }

    void Effect(PlayerProjectile obj)
    {
        if (delegateToInvokeIf4 != null)
            velocityModifier = 1.5f;
        obj.Velocity *= velocityModifier * chance;

    }
}
