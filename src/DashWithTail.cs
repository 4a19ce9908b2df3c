/*
 * Damages enemies along a dash trail over several ticks while the player is put into the
 * flame-dash state. On spawn the first tail segment appears at the player. Update then reveals the
 * remaining segments one by one at the player's current position, and on each tick damages every
 * enemy registered through AddEnemy once, until the ticks run out and the object returns to the
 * pool. Enemies are grouped under an id given by the caller, so the same enemy can be listed under
 * several ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DashWithTail : SpellObject
{
    [SerializeField] private float delayedVisualTime;
    [SerializeField] private GameObject[] tailEffect;

    private int ticks;
    private int ticksLeft;
    private float currentDelay;
    private float delayVisualTimer;

    private int visualIndex = 1;

    /// <summary>
    /// Instance ids of enemies hit in the current tick; cleared after each tick so an enemy listed
    /// under several ids takes one hit per tick.
    /// </summary>
    private List<int> alreadyDamaged = new List<int>();
    private Dictionary<int, List<Enemy>> enemiesInsideRange = new Dictionary<int, List<Enemy>>();

    private TrapSpellObjectStats sInfo;

    #region VisualStuff

    internal Func<int, int> OnTicks;

    #endregion

    private void Awake()
    {
        stats = SpellInfoManager.Instance.TrapStats.Find(s => s.Spell == spell);
        sInfo = (TrapSpellObjectStats)stats;
    }

    public override void OnDespawned()
    {
        for (int i = 0; i < tailEffect.Length; i++)
        {
            tailEffect[i].SetActive(false);
        }
    }

    public override void OnSpawned()
    {
        base.OnSpawned();
        GameManager.Player.MachineInstance.ChangeState(PlayerFlameDash.Instance, GameManager.Player);
        tailEffect[0].transform.position = GameManager.Player.transform.position;
        tailEffect[0].SetActive(true);
        ticksLeft = sInfo.DamageTicks;
        ticks = 0;
        visualIndex = 1;
        // The first delay is slightly longer than later ones; segment 0 is already shown, so
        // reveals start at index 1.
        delayVisualTimer = delayedVisualTime + 0.032f;
    }

    private void Update()
    {
        if(delayVisualTimer > 0 && visualIndex < tailEffect.Length)
        {
            delayVisualTimer -= Time.deltaTime;
            if(delayVisualTimer <= 0)
            {
                delayVisualTimer = delayedVisualTime;
                tailEffect[visualIndex].transform.position = GameManager.Player.transform.position;
                tailEffect[visualIndex].SetActive(true);
                visualIndex++;
            }
        }


        // With DamageTicks of 3, damage runs with ticksLeft at 3, 2 and 1, and the pooled object
        // is despawned after the third tick.
        if (currentDelay <= 0 && ticksLeft >= 0)
        {
            var xBoom = 0;
            ticks++;

            #region VisualStuff

            if(OnTicks!=null)
            {
                xBoom = OnTicks(ticks);
            }

            #endregion

            foreach (var item in enemiesInsideRange)
            {
                // Iterates over a copy so the list can change while enemies are damaged.
                var list = item.Value.ToArray();
                for (int i = 0; i < list.Length; i++)
                {
                    if (!alreadyDamaged.Contains(list[i].GetInstanceID()))
                    {
                        DamageEnemy(list[i], 1, xBoom: xBoom);
                        alreadyDamaged.Add(list[i].GetInstanceID());
                    }
                }
            }
            alreadyDamaged.Clear();
            ticksLeft--;
            if (ticksLeft > 0)
            {
                currentDelay = sInfo.TickRate;
            }
            else
            {
                UnityObjectPool.Despawn(this);
            }
        }
        else
        {
            currentDelay -= Time.deltaTime;
        }
    }

    public void AddEnemy(int id, Enemy e)
    {
        if(!enemiesInsideRange.ContainsKey(id))
        {
            enemiesInsideRange.Add(id, new List<Enemy>());
        }
        enemiesInsideRange[id].Add(e);
    }

    public void RemoveEnemy(int id, Enemy e)
    {
        enemiesInsideRange[id].Remove(e);
    }
}
