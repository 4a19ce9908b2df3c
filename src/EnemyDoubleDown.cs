/*
 * Rune that sets a trap spell's RuneDamage to 5, which DamagePlayer adds to damage.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyTrapSpell))]
public class EnemyDoubleDown : EnemyRune<EnemyTrapSpell> {
    public override bool Invoke(EnemyTrapSpell activeProjectile) {
        activeProjectile.RuneDamage = 5;

        return false;
    }
}
