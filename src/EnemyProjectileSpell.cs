/*
 * Fires a sequence of projectiles taken in order from a fixed array and aimed along the direction
 * given to Init. The first shot goes out in OnSpawned, and Update fires the rest each time the
 * delay timer runs out. activeProjectiles records what is in flight. DespawnProjectile removes a
 * projectile from that list and shows its matching hit effect. Once nothing is in flight and
 * nothing is left to fire, the spell waits despawnTime seconds, hides the hit effects and returns
 * itself to the pool. OnSpawned reads sInfo, which Init sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyProjectileSpell : EnemySpell 
{
    [SerializeField]
    private float despawnTime = 1f;
    [SerializeField]
    private GameObject[] hitEffectsHierarchy = null;
    [SerializeField]
    private Projectile[] projectilesInHierarchy = null;
    /// <summary>
    /// Projectiles now in flight: ActivateProjectile adds to it and DespawnProjectile removes from
    /// it. The spell only starts despawning once it is empty.
    /// </summary>
    private List<Projectile> activeProjectiles = new List<Projectile>();
    private Enemy sender;
    private bool despawning;
    private float delayTimer;
    private int projectileAt;
    private Vector2 direction;
    private float despawnTimer;
    /// <summary>
    /// Projectiles still to fire. Each shot lowers it, and it is forced to 0 when the array runs
    /// out, so both the stats and the array length limit the number of shots.
    /// </summary>
    private int projectileCount;
    private ProjectileSpellObjectStats sInfo;

    private const int BloodDartProjectileDamageModifier = 15;

    internal EnemyRune<Projectile>[] Runes;

    public override void Init(Vector2 vec, Enemy sender)
    {
        direction = vec;
        sInfo = SpellInfoManager.Instance.ProjectileStats.Find(p => p.Spell == spell);
        stats = sInfo;
        // The timer starts at a full delay because OnSpawned fires the first projectile at once,
        // so the second follows DelayedTimer seconds later.
        delayTimer = sInfo.DelayedTimer;
        projectileCount = sInfo.ProjectileCount;
        projectileAt = 0;

        this.sender = sender;

        Runes = GetComponents<EnemyRune<Projectile>>();
    }

    public void DespawnProjectile(Projectile proj)
    {
        activeProjectiles.Remove(proj);
        proj.gameObject.SetActive(false);

        // Index stays 0 when proj is not in the array, and the last match wins if proj appears
        // twice. When hitEffectsHierarchy is not empty, it must have an entry at every projectile
        // index.
        int index = 0;
        for( int i = 0; i < projectilesInHierarchy.Length; i++ )
        {
            if(projectilesInHierarchy[i] == proj)
            {
                index = i;
            }
        }

        if(hitEffectsHierarchy.Length > 0)
        {
            hitEffectsHierarchy[index].transform.position = proj.transform.position;
            hitEffectsHierarchy[index].transform.rotation = proj.transform.rotation;
            hitEffectsHierarchy[index].SetActive(true);
        }

        // Despawn waits until nothing is in flight and nothing is left to fire, then lingers
        // despawnTime seconds so the hit effects can play.
        if( activeProjectiles.Count == 0 && projectileCount <= 0)
        {
            despawning = true;
            despawnTimer = despawnTime;
        }
    }

    private void ActivateProjectile()
    {
        if( projectileAt < projectilesInHierarchy.Length)
        {
            Projectile proj = projectilesInHierarchy[projectileAt];

            var rot = proj.transform.rotation.eulerAngles;
            // Aims the sprite along direction about z: for example, (0, 1) gives Atan2 of 90
            // degrees.
            rot.z = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

            proj.transform.rotation = Quaternion.Euler(rot);

            if (sender.TargetMachine == MachineMarker.FafnirianDragon)
            {
                var pos = Owner.Pos2D();
                // Offsets the spawn point 3 units along the caster's x scale, so a scale of -1
                // spawns the projectile 3 units to the left of Owner.
                float negX = pos.x + 3f * sender.transform.localScale.x;
                pos = new Vector2(negX, pos.y);
                proj.transform.position = pos;
            }
            else
            {
                proj.transform.position = Owner.position;
            }

            float angle = Mathf.Atan2(direction.y, direction.x);

            // Unit vector of direction: (3, 4) becomes (0.6, 0.8), and a zero direction gives
            // angle 0 and so (1, 0).
            Vector2 vec = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));

            if(sInfo.Spell == SpellEnum.IceShards)
            {
                // Ice shards spread by a random value from -25 to 25 passed to Rotate. The /2f
                // binds only to the random term, so speed varies by half of SpeedRandomVariation:
                // Speed 10 with variation 4 gives 8 to 12.
                vec = vec.Rotate(UnityEngine.Random.Range(-25f, 25f));
                proj.Init((int)sInfo.EnemyDamage, sInfo.LivingTime, sInfo.Friction, sInfo.FrictionChangeSpeed,
            vec * (sInfo.Speed + UnityEngine.Random.Range(- sInfo.SpeedRandomVariation, sInfo.SpeedRandomVariation) / 2f), false, sender, false);
            }
            else if (sInfo.Spell == SpellEnum.BloodDart)
            {
                // Blood dart damage is 15 lower, so EnemyDamage 40 gives 25.
                proj.Init((int)sInfo.EnemyDamage - BloodDartProjectileDamageModifier,
                sInfo.LivingTime,
                sInfo.Friction,
                sInfo.FrictionChangeSpeed,
                vec * (sInfo.Speed + UnityEngine.Random.Range(-sInfo.SpeedRandomVariation, sInfo.SpeedRandomVariation) / 2f), false, sender, false);
            }
            else
            {
                proj.Init((int)sInfo.EnemyDamage,
                     sInfo.LivingTime,
                     sInfo.Friction,
                     sInfo.FrictionChangeSpeed,
                     vec * (sInfo.Speed + UnityEngine.Random.Range(-sInfo.SpeedRandomVariation, sInfo.SpeedRandomVariation) / 2f), false, sender, false);
            }


            projectileCount--;
            projectileAt++;
            proj.gameObject.SetActive(true);
            activeProjectiles.Add(proj);
        }
        else
        {
            // The array is exhausted: zeroing the count stops Update from firing again. Despawn
            // starts here only if nothing is in flight; otherwise DespawnProjectile starts it.
            projectileCount = 0;
            if (activeProjectiles.Count == 0 && !despawning)
            {
                despawning = true;
                despawnTimer = despawnTime;
            }
        }
    }

    private void Update()
    {
        // While the boss talks, both the despawn countdown and the fire delay freeze.
        if (GameManager.Instance.BossIsTalking)
            return;

        if (despawning)
        {
            despawnTimer -= Time.deltaTime;

            if(despawnTimer <= 0)
            {
                despawning = false;

                for(int i = 0; i < hitEffectsHierarchy.Length; i++ )
                {
                    hitEffectsHierarchy[i].SetActive(false);
                }
                
                UnityObjectPool.Despawn(this);
            }
        }
        delayTimer -= Time.deltaTime;

        if(delayTimer <= 0 && projectileCount > 0)
        {
            delayTimer = sInfo.DelayedTimer;
            ActivateProjectile();
        }
    }

    public override void OnSpawned()
    {
        if (sInfo.ProjectileCount != projectilesInHierarchy.Length)
        {
            // The log shows only a bool saying whether the hierarchy is the shorter one. A
            // mismatch still runs, firing at most the smaller of the two counts.
            Debug.LogError($"There are less projectiles in hierarchy: {(projectilesInHierarchy.Length < sInfo.ProjectileCount)} this msg is only showed when the amounts dont allign");
        }
        // The first projectile fires on spawn without waiting for the delay.
        ActivateProjectile();
    }

    public override void OnDespawned()
    {
    }
}
