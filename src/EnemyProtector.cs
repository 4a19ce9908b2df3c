/*
 * Rune for pulse spells whose Invoke only returns true.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyPulseSpell))]
public class EnemyProtector : EnemyRune<EnemyPulseSpell> {
    public override bool Invoke(EnemyPulseSpell activeProjectile) {
        return true;
    }
}
