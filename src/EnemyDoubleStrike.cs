/*
 * When the stats match the configured strike spell, spawns a second pooled strike at the same
 * position, cast by Caster.
 */
using UnityEngine;

public class EnemyDoubleStrike : EnemyRune<StrikeSpellObjectStats> {
    [SerializeField] private EnemyStrikeSpell strikeSpell;

    public override bool Invoke(StrikeSpellObjectStats activeProjectile) {
        if (strikeSpell.Spell == activeProjectile.Spell) {
            var spawned = UnityObjectPool.Spawn(strikeSpell, true, false, true);
            spawned.Init(activeProjectile.StrikeSpellPos, Caster);
        }

        return false;
    }
}
