/*
 * Lays a trap at the channeling target that damages grounded enemies over several ticks once one
 * of them steps in. Awake hides the trap's children and disables the component. The first
 * qualifying enemy to enter enables it, reveals the children and starts the tick loop in Update,
 * which damages every enemy in range on each tick and despawns after the last. BloodBoil skips all
 * of this and instead attaches a damage effect to each entering enemy, while LightPrison roots
 * enemies and adds its transform to each enemy's pathing targets while spawned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TrapSpellObject : SpellObject
{
    [SerializeField, Tooltip("This prefab will be spawned every time enemy get cursed")]
    private OnClickEffect damageEffectHiarachy;
    [SerializeField] private Animator childAnimator;
    [SerializeField] private Animator lightningAnimator;
    [SerializeField] private SpriteRenderer spriterend;
    private int ticks;
    private int ticksLeft;
    private float currentDelay;

    private List<GameObject> children = new List<GameObject>();

    private List<Enemy> enemiesInsideRange = new List<Enemy>();

    private TrapSpellObjectStats sInfo;

    internal Enemy Target;

    #region VisualStuff

    internal Func<int, int> OnTicks;

    #endregion

    private void Awake()
    {
        sInfo = SpellInfoManager.Instance.TrapStats.Find(s => s.Spell == spell);
        stats = sInfo;
        // BloodBoil keeps the component enabled and leaves its children as they are.
        if (sInfo.Spell == SpellEnum.BloodBoil)
        {
            return;
        }

        foreach (Transform obj in transform)
        {
            children.Add(obj.gameObject);
        }

        for (int i = 0; i < children.Count; i++)
        {
            // Children other than Shadow start hidden; Rend is drawn on the Ground layer at order
            // 15.
            if (children[i].name != "Shadow")
            {
                children[i].SetActive(false);
            }
            if (children[i].name == "Rend")
            {
                children[i].GetComponent<SpriteRenderer>().sortingLayerName = "Ground";
                children[i].GetComponent<SpriteRenderer>().sortingOrder = 15;
            }
        }
        // A disabled component gets no Update calls, so ticks wait until an enemy enters.
        enabled = false;
    }

    private void SpawnDamageEffect()
    {
        // The effect is parented to Target, which must be set first; the damage roll and its
        // critical flag are passed on with the timing stats.
        OnClickEffect effect = Instantiate(damageEffectHiarachy, Target.transform);
        bool criticalHit = false;
        effect.Init(sInfo.FireDelay, sInfo.TickRate, sInfo.PlayerDamage(ref criticalHit), sInfo.DamageTicks, sInfo, DamageEnemy, Target, criticalHit);
    }

    public override void Init(SpellCreationParams p)
    {
        base.Init(p);
        transform.position = PlayerChanneling.Instance.TargetPoint;
    }

    private void Update()
    {
        if (sInfo.Spell == SpellEnum.BloodBoil)
        {
            return;
        }

        // With DamageTicks of 4, the trap deals damage with ticksLeft at 4 down to 1 and despawns
        // after the fourth tick.
        if (currentDelay <= 0 && ticksLeft >= 0)
        {
            var xBoom = 0;
            ticks++;

            #region VisualStuff

            if(OnTicks!= null)
            {
                xBoom = OnTicks(ticks);
            }

            #endregion

            foreach (var item in enemiesInsideRange.ToList())
            {
                DamageEnemy(item, xBoom: xBoom);
            }

            ticksLeft--;

            if (ticksLeft > 0)
            {
                currentDelay = sInfo.TickRate;
            }
            else
            {
                UnityObjectPool.Despawn(this);
            }
            
            // On HailStorm's last tick, each child animator that has an End parameter, and the
            // lightning animator, is told to finish.
            if (ticksLeft < 1 && sInfo.Spell == SpellEnum.HailStorm)
            {
                for (int j = 0; j < children.Count; j++)
                {
                    Animator childAnimator = children[j].GetComponent<Animator>();
                    if (childAnimator.parameters.Any(p => p.name == "End"))
                    {
                        childAnimator.SetBool("End", true);
                    }
                }
                lightningAnimator.SetBool("End", true);
            }

        }
        else
        {
            currentDelay -= Time.deltaTime;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Enemy enemy = collision.GetComponent<Enemy>();
        Enemy e = enemy;
        // Only grounded enemies that enter with a non-trigger collider count.
        if (enemy != null && !collision.isTrigger && !e.IsFlying)
        {
            if(sInfo.Spell == SpellEnum.BloodBoil)
            {
                Target = e;
                SpawnDamageEffect();
                // BloodBoil does not track enemies in range; its effect does the damage.
                return;
            }
             
            if (sInfo.Spell == SpellEnum.LightPrison)
            {
                // An infinite timer keeps the enemy immobilized until despawn resets the timer of
                // enemies targeting this trap.
                e.ImmobilizedTimer = Mathf.Infinity;
                e.MachineInstance.ChangeState(EnemyRooted.Instance, e);
            }

            if (!enabled)
            {
                enabled = true;
                if (spriterend != null)
                {
                    spriterend.enabled = false;
                }

                if (childAnimator && spell != SpellEnum.LightPrison)
                {
                    // Speeds up the child animation so it spans the remaining ticks: 5 ticks at a
                    // TickRate of 0.5 give a speed of 0.4, stretching a one-second clip to 2.5
                    // seconds.
                    childAnimator.speed = 1 / (ticksLeft * sInfo.TickRate);
                }
                for (int j = 0; j < children.Count; j++)
                {
                    children[j].SetActive(true);
                }
            }
            enemiesInsideRange.Add(e);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        Enemy enemy = collision.GetComponent<Enemy>();
        Enemy e = enemy;
        if (enemy != null && enemiesInsideRange.Contains(e))
        {
            enemiesInsideRange.Remove(e);
        }
    }

    public override void OnSpawned()
    {
        base.OnSpawned();
        ticksLeft = sInfo.DamageTicks;
        if (spriterend != null)
        {
            spriterend.enabled = true;
        }
        if (sInfo.Spell == SpellEnum.LightPrison && transform != null)
        {
            foreach (Enemy item in UnitySingleton<GameManager>.Instance.EnemiesInArena)
            {
                // Each enemy gets this transform as a pathing target once, even across repeated
                // spawns.
                if (! item.AIPath.targets.Contains(transform))
                {
                    item.AIPath.targets.Add(transform);
                }
            }
        }
    }

    public override void OnDespawned()
    {
        for (int i = 0; i < children.Count; i++)
        {
            children[i].SetActive(!children[i].activeSelf);
        }
        ticks = 0;
        // Disabled again so the next spawn waits for an enemy before ticking.
        enabled = false;
        if (sInfo.Spell == SpellEnum.LightPrison)
        {
            foreach (Enemy item in UnitySingleton<GameManager>.Instance.EnemiesInArena)
            {
                if (item.AIPath.targets.Contains(transform))
                {
                    item.AIPath.targets.Remove(transform);
                    // Only enemies that were targeting this trap are released from immobilization.
                    item.ImmobilizedTimer = 0;
                }
            }
        }
        base.OnDespawned();
        enemiesInsideRange.Clear();
    }
}
