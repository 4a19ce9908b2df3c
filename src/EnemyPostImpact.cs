/*
 * On a strike, fires three copies of the first postImpact projectile from this object, set 120
 * apart from a random starting rotation, each with damage 15 and a 1.5 s lifetime.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyStrikeSpell))]
public class EnemyPostImpact : EnemyRune<StrikeSpellObjectStats> {
    [SerializeField] private List<Projectile> postImpact;

    public override bool Invoke(StrikeSpellObjectStats activeProjectile) {
        float rotation = UnityEngine.Random.Range(0f, 180f);

        Projectile projectile = postImpact[0];

        for(int i = 0; i < 3; i++) {
            var p = Instantiate(projectile);
            p.Initialized = true;
            p.transform.position = this.transform.position;
            p.Velocity = new Vector2(3, 3).Rotate(rotation);
            p.Damage = 15;
            p.AliveTime = 1.5f;
            rotation += 120;
            p.sender = Caster;

            // A start of 150 gives 150, then 270, then 390 wrapped to 30.
            if(rotation > 360) {
                rotation -= 360;
            }
        }

        return false;
    }
}
