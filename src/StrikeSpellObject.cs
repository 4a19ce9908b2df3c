/*
 * Strikes enemies at the channeling target point and heals the player and allies that enter its
 * area. WinterFlame hits each enemy once per spawn, both those already listed in range at spawn
 * and those entering later, and runs its rune effects once. Other spells wait FireDelay; then, on
 * each of DamageTicks ticks, they run the rune effects, damage the enemies that entered since the
 * last tick and clear that list.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class StrikeSpellObject : SpellObject
{
    [SerializeField, Tooltip("This prefab will be spawned every time damage is dealt.")]
    private StrikeEffect damageEffectHierarchy;
    private int ticksLeft;
    private bool notInvoke;
    private float currentDelay;
    private StrikeSpellObjectStats sInfo;
    private float rotationleft = 360;
    private float rotationspeed = 30f;
    private float enemyRotationleft = 360;
    private float enemyRotationspeed = 50f;

    /// <summary>
    /// Enemies WinterFlame has already hit during this spawn; cleared in OnSpawned.
    /// </summary>
    private List<Enemy> damagedEnemies = new List<Enemy>();
    private List<Enemy> enemiesInsideRange = new List<Enemy>();

    internal Action RuneEffects;
    internal StrikeSpellObject SpellObject;
    internal bool IsDoubled;

    private void Awake()
    {
        sInfo = SpellInfoManager.Instance.StrikeStats.Find(s => s.Spell == spell);
        stats = sInfo;
        // Rune effects and damage go through SpellObject, which starts out as this object.
        SpellObject = this;
    }

    private void SpawnDamageEffect()
    {
        damageEffectHierarchy.gameObject.SetActive(true);
        damageEffectHierarchy.Init(sInfo.FireDelay, this);
    }

    private void Update()
    {
        if(spell == SpellEnum.WinterFlame)
        {
            if(SpellObject.RuneEffects!= null)
            {
                if(notInvoke)
                {
                    notInvoke = false;
                    SpellObject.RuneEffects();
                }
            }
        }
        else
        {
             if (currentDelay > 0)
            {
                currentDelay -= Time.deltaTime;
            }
            
            // With FireDelay 0.5, TickRate 1 and 3 ticks, damage lands at about 0.5, 1.5 and 2.5
            // seconds.
            if (currentDelay <= 0 && ticksLeft > 0)
            {
                if(SpellObject.RuneEffects!= null)
                {
                    SpellObject.RuneEffects();
                }
                foreach (var item in enemiesInsideRange.ToList())
                {
                    SpellObject.DamageEnemy(item);
                }
                // Clearing means an enemy that stays inside is not hit again until it leaves and
                // re-enters.
                enemiesInsideRange.Clear();

                // The damage effect is replayed each tick only when configured; otherwise
                // OnSpawned shows it once.
                if (damageEffectHierarchy != null && sInfo.SpawnObjectOnDamageDealt)
                {
                    SpawnDamageEffect();
                }
                ticksLeft--;
                if (ticksLeft > 0)
                {
                    currentDelay = sInfo.TickRate;
                }
            }
        }
    }
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Enemy e = collision.GetComponent<Enemy>();
        Ally a = collision.GetComponent<Ally>();
        Player p = collision.GetComponent<Player>();
        if(e && !enemiesInsideRange.Contains(e) && !damagedEnemies.Contains(e) && Spell == SpellEnum.WinterFlame) 
        {
            damagedEnemies.Add(e);
            enemiesInsideRange.Add(e);
            SpellObject.DamageEnemy(e);
        }
        else if (e != null && !collision.isTrigger)
        { 
            enemiesInsideRange.Add(e);
        }
        
        // The player and allies heal by half of a damage roll, truncated: a roll of 25 heals 12.
        // Trigger colliders are ignored here.
        if(p != null && !collision.isTrigger)
        {
            bool criticalHit = false;
            p.Heal((int)(sInfo.PlayerDamage(ref criticalHit)/2));
        }
        if(a != null && !collision.isTrigger)
        {
            bool criticalHit = false;
            a.Heal((int)(sInfo.PlayerDamage(ref criticalHit)/2));
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        Enemy e = collision.GetComponent<Enemy>();
        if(e != null)
        {
            enemiesInsideRange.Remove(e);
        }
    }

    public override void OnSpawned()
    {
        base.OnSpawned();
        damagedEnemies.Clear();
        IsDoubled = false;
        transform.position = PlayerChanneling.Instance.TargetPoint;
        currentDelay = sInfo.FireDelay;
        ticksLeft = sInfo.DamageTicks;
        // Lets WinterFlame run its rune effects once more after this spawn.
        notInvoke = true;
        if(spell == SpellEnum.WinterFlame)
        {
            // Enemies already in the range list when WinterFlame spawns are hit at once and marked
            // as damaged.
            foreach (var item in enemiesInsideRange.ToList())
            {
                damagedEnemies.Add(item);
                DamageEnemy(item);
            }
        }
        else if (!sInfo.SpawnObjectOnDamageDealt && damageEffectHierarchy != null)
        {
            SpawnDamageEffect();
        }
    }

    public override void OnDespawned()
    {
        base.OnDespawned();
        // Emptied so a reused object starts without stale enemies.
        enemiesInsideRange.Clear();
    }
}
