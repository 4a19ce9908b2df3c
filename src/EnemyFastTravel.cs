/*
 * Rune that scales a projectile's velocity by velocityTimes; with 1.4, a velocity of (5, 0)
 * becomes (7, 0).
 */
using UnityEngine;

[RequireComponent(typeof(EnemyProjectileSpell))]
public class EnemyFastTravel : EnemyRune<Projectile> {
    [SerializeField] private float velocityTimes = 1.4f;

    public override bool Invoke(Projectile activeProjectile) {
        activeProjectile.Velocity *= velocityTimes;

        return false;
    }
}
