/*
 * Deals damage over time to one enemy. Init stores the damage, tick count and interval, then hooks
 * the enemy's death state so the object deactivates if the enemy dies. Update then lands one hit
 * per interval until the ticks run out. Init must run before the first Update or OnDestroy,
 * because both use deathState.
 */
using UnityEngine;

public class BleedingHeart : MonoBehaviour
{
    private bool crit;
    private int damage;

    private Enemy enemy;
    private float damageTick;

    private float delayTimer;

    private float maxDelayTimer;

    private EnemyDeath deathState;

    private SpellElement[] elements;

    public void Init(float delayTimer, Enemy enemy, int damage, float damageTick, SpellElement[] elements, bool crit)
    {
        this.crit = crit;
        this.damageTick = damageTick;
        this.enemy = enemy;
        this.damage = damage;
        this.delayTimer = delayTimer;
        this.maxDelayTimer = delayTimer;
        this.elements = elements;
        deathState = this.enemy.MachineInstance.FindStateOfType<EnemyDeath>();
        deathState.AddOnDeathEnter(this.enemy, OnTargetDespawn);
    }

    private void OnTargetDespawn(Enemy target)
    {
        this.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        if (!Singleton.IsApplicationClosing)
        {
            deathState.RemoveOndeathAction(enemy, OnTargetDespawn);
        }
    }

    private void Update()
    {
        if(damageTick <= 0)
        {
            deathState.RemoveOndeathAction(enemy, OnTargetDespawn);
            this.gameObject.SetActive(false);
        }
        // With a delay of 0.5 and 3 ticks, hits land near 0.5, 1.0 and 1.5 seconds, and the next
        // frame sees zero ticks and deactivates.
        if(delayTimer < 0 && damageTick > 0)
        {
            delayTimer = maxDelayTimer;
            enemy.TakeDamage(damage,elements,SpellType.Trap,crit);
            damageTick--;
        }
        delayTimer -= Time.deltaTime;
    }
}
