/*
 * Rune that adds volleyAmount clones of a fired projectile. Each clone copies the original's
 * position, friction, lifetime, runes and sender, uses this rune's hitEffect, has no owner, and is
 * aimed up to 45 either way from the original's direction.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyProjectileSpell))]
public class EnemyVolley : EnemyRune<Projectile> {
    [SerializeField] internal int volleyAmount = 1;

    [SerializeField] private GameObject hitEffect;

    public override bool Invoke(Projectile activeProjectile) {
        int otherDamage = 0;
        // The same five attacker types that DamagePlayer boosts add their AttackDamage here;
        // damage 10 from an Ashbel with AttackDamage 4 gives clones with damage 14.
        if(activeProjectile.sender != null) {
            if(activeProjectile.sender.TargetMachine == MachineMarker.Terrarian ||
           activeProjectile.sender.TargetMachine == MachineMarker.Ashbel ||
           activeProjectile.sender.TargetMachine == MachineMarker.Elymas ||
           activeProjectile.sender.TargetMachine == MachineMarker.Neve ||
           activeProjectile.sender.TargetMachine == MachineMarker.Parthax) {
                otherDamage = activeProjectile.sender.MyInfo.AttackDamage;
            }
        }

        for (int i = 0; i < volleyAmount; i++) {
            var p = Instantiate(activeProjectile);
            p.transform.position = activeProjectile.transform.position;
            p.Friction = activeProjectile.Friction;
            p.FrictionChangeSpeed = activeProjectile.FrictionChangeSpeed;
            p.Initialized = true;
            p.SetPlayerInvincible = false;
            p.owner = null;
            p.hitEffect = hitEffect;
            
            p.Damage = activeProjectile.Damage + otherDamage;
            p.AliveTime = activeProjectile.AliveTime;
            // Random.Range with floats includes both ends, so the spread runs from -45 to 45.
            p.Velocity = activeProjectile.Velocity.Rotate(UnityEngine.Random.Range(-45f, 45f));
            p.gameObject.SetActive(true);
            p.Runes = activeProjectile.Runes;
            p.sender = activeProjectile.sender;
        }
        
        return false;
    }
}
