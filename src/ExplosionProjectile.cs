/*
 * Gives projectile spells a chance to explode on hit, damaging enemies around the impact. Update
 * moves this object onto the first active projectile each frame. Its CircleCollider2D, sized from
 * explosionRadius plus extraRangeForEach per stack, tracks the enemies inside it. Start registers
 * Explosion in the spell's ProjectileRunes; a successful roll marks the hit's args to explode and
 * attaches ExplodeDamage to them. ExplodeDamage spawns an element-matched effect, damages each
 * tracked enemy except the hit target, and adds the same amount to the args' UpdatedValue.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script to explode when hitting an enemy with projectiles with chance to explode
/// if it explodes the projectile will deal extra damage to all enemies in radius
/// and also grows in size depending on number of rune stacks
/// </summary>
public class ExplosionProjectile : SpellEffect
{
    [SerializeField]
    int damage;

    [SerializeField]
    float explosionRadius;

    [SerializeField]
    int extraDamageForEach;

    [SerializeField]
    float extraRangeForEach;

    [SerializeField]
    List<GameObject> explosionPrefabs;

    ProjectileSpellObject s;

    /// <summary>
    /// Enemies currently inside the trigger, kept up to date by OnTriggerEnter2D and
    /// OnTriggerExit2D.
    /// </summary>
    List<Enemy> enemiesInRange;

    void OnEnable()
    {
        // Cleared on re-enable so enemies left from an earlier use are not hit; the list is null
        // until Start has run.
        if (enemiesInRange != null)
            enemiesInRange.Clear();
    }

    void Start()
    {
        s = (ProjectileSpellObject)spell;
        enemiesInRange = new List<Enemy>();
        s.ProjectileRunes.Add(Explosion);
        // With explosionRadius 1, extraRangeForEach 0.5 and 2 stacks, the radius is 1 + 0.5 × 2 =
        // 2.
        GetComponent<CircleCollider2D>().radius = explosionRadius + extraRangeForEach * combinationAmount;
    }

    void Explosion(object sender, CustomEventArgs e)
    {
        if (Random.value <= chance)
        {
            // ExplodeDamage is attached to this hit's args rather than called here.
            e.EventHandler += ExplodeDamage;
            e.Explode = true;
        }
    }

    void Update()
    {
        if (s.ActiveProjectiles.Count > 0)
            transform.position = s.ActiveProjectiles[0].transform.position;
    }

    void ExplodeDamage(object sender, CustomEventArgs e)
    {

        // Instatiate explosion depending on which spell (element type)
        switch (s.Spell)
        {
            case SpellEnum.StoneBarrage:
                GameObject earthEx = Instantiate(explosionPrefabs.Find(p => p.name.Contains("Earth")));
                earthEx.transform.position = transform.position;
                // The scale is extraRangeForEach + 0.2 on x and y, so 0.5 gives 0.7.
                earthEx.transform.localScale = new Vector3(1 * extraRangeForEach + 0.2f, 1 * extraRangeForEach + 0.2f);
                break;
            case SpellEnum.Fireball:
                GameObject fireEx = Instantiate(explosionPrefabs.Find(p => p.name.Contains("Fire")));
                fireEx.transform.position = transform.position;
                fireEx.transform.localScale = new Vector3(1 * extraRangeForEach + 0.2f, 1 * extraRangeForEach + 0.2f);
                break;
            case SpellEnum.MagmaShot:
                GameObject fireEx2 = Instantiate(explosionPrefabs.Find(p => p.name.Contains("Fire")));
                fireEx2.transform.position = transform.position;
                fireEx2.transform.localScale = new Vector3(1 * extraRangeForEach + 0.2f, 1 * extraRangeForEach + 0.2f);
                break;
            case SpellEnum.IceShards:
                GameObject iceEx = Instantiate(explosionPrefabs.Find(p => p.name.Contains("Ice")));
                iceEx.transform.position = transform.position;
                iceEx.transform.localScale = new Vector3(1 * extraRangeForEach + 0.2f, 1 * extraRangeForEach + 0.2f);
                break;
            case SpellEnum.BloodDart:
                GameObject bloodEx = Instantiate(explosionPrefabs.Find(p => p.name.Contains("Blood")));
                bloodEx.transform.position = transform.position;
                bloodEx.transform.localScale = new Vector3(1 * extraRangeForEach + 0.2f, 1 * extraRangeForEach + 0.2f);
                break;
            // These two spells get no visual effect but still deal the area damage below.
            case SpellEnum.FrostShield:
                break;
            case SpellEnum.FlameDash:
                break;
        }

        // Reports the count of tracked enemies, which includes the hit target if it is inside the
        // trigger, to a Steam stat.
        UnitySingleton<SteamAchievements>.Instance.UpdateStat("ACH_Collateral", enemiesInRange.Count);

        // Damage to all enemies in radius
        for (int i = 0; i < enemiesInRange.Count; i++)
        {
            // The directly hit enemy is skipped here and gets its extra damage through
            // UpdatedValue instead. The damage is damage plus extraDamageForEach per stack, so 10
            // + 3 × 2 = 16.
            if (enemiesInRange[i] != e.TargetSender)
                enemiesInRange[i].TakeDamage(damage + extraDamageForEach * combinationAmount, new SpellElement[1], SpellType.None);
        }
        e.UpdatedValue += damage + extraDamageForEach * combinationAmount;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        Enemy target = collision.GetComponent<Enemy>();
        // The Contains check keeps each enemy in the list at most once.
        if (target != null && !enemiesInRange.Contains(target))
        {
            enemiesInRange.Add(target);
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        Enemy target = collision.GetComponent<Enemy>();
        if (target != null && enemiesInRange.Contains(target))
        {
            enemiesInRange.Remove(target);
        }
    }
}
