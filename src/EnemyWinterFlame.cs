/*
 * Places a flame patch that lives aliveTime seconds. It grows its box collider toward 5 by 5.5 and
 * reveals its first layer of child objects, then its second, one step every timeBetweenLayers.
 * Each ally is damaged at most once and the player at most once per spawn, and only through
 * non-trigger colliders. Awake caches the collider's starting size and the layer renderers, and
 * OnDespawned uses them to restore the patch for reuse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyWinterFlame : EnemySpell
{
    [SerializeField]
    private float aliveTime;
    [SerializeField]
    private float timeBetweenLayers;
    [SerializeField]
    private List<GameObject> firstLayer;
    [SerializeField]
    private List<GameObject> secondLaryer;
    [SerializeField]
    private SpriteRenderer main;

    private Enemy sender;
    private float aliveTimer;
    private BoxCollider2D col;
    private List<Ally> damagedAllies = new List<Ally>();
    private bool damagedPlayer;
    private Vector2 targetColSize = new Vector2(5f, 5.5f);
    private Vector2 colStartingSize;
    private float timerBetweenLayers;
    private List<SpriteRenderer> renderers = new List<SpriteRenderer>();
    private StrikeSpellObjectStats sInfo;

    private void Awake()
    {
        col = GetComponent<BoxCollider2D>();
        // Captured once so each reuse can shrink back to the starting size.
        colStartingSize = col.size;

        for (int i = 0; i < firstLayer.Count; i++)
        {
            renderers.Add(firstLayer[i].GetComponent<SpriteRenderer>());
        }

        for (int i = 0; i < secondLaryer.Count; i++)
        {
            renderers.Add(secondLaryer[i].GetComponent<SpriteRenderer>());
        }
    }

    public override void Init(Vector2 vec, Enemy sender)
    {
        aliveTimer = aliveTime;
        transform.position = vec;
        sInfo = SpellInfoManager.Instance.StrikeStats.Find(s => s.Spell == spell);

        this.sender = sender;

        timerBetweenLayers = timeBetweenLayers;
    }

    public override void OnDespawned()
    {
        damagedPlayer = false;
        damagedAllies.Clear();

        col.size = colStartingSize;

        for (int i = 0; i < firstLayer.Count; i++)
        {
            firstLayer[i].SetActive(false);
        }

        for (int i = 0; i < secondLaryer.Count; i++)
        {
            secondLaryer[i].SetActive(false);
        }

        // The main sprite and every cached layer renderer are turned back on for the next spawn.
        main.enabled = true;

        for (int i = 0; i < renderers.Count; i++)
        {
            renderers[i].enabled = true;
        }
    }

    public override void OnSpawned()
    {
    }

    private void Update()
    {
        aliveTimer -= Time.deltaTime;

        if (aliveTimer > 0)
        {
            // The factor deltaTime / aliveTimer closes the remaining gap in proportion to the time
            // elapsed: with 1 s left at 0.02 s it moves 2% of the way. The size therefore nears
            // the target as time runs out.
            col.size = Vector2.Lerp(col.size, targetColSize, Time.deltaTime / aliveTimer);
        }

        if (aliveTimer <= 0)
        {
            // Despawn does not return from Update, so the layer step below still runs this frame.
            UnityObjectPool.Despawn(this);
        }

        timerBetweenLayers -= Time.deltaTime;

        if(timerBetweenLayers <= 0f)
        {
            timerBetweenLayers = timeBetweenLayers;
            // Only element 0 of each list is checked, so both lists need at least one entry. After
            // the second layer shows, later steps change nothing.
            if(!firstLayer[0].activeSelf)
            {
                for (int i = 0; i < firstLayer.Count; i++)
                {
                    firstLayer[i].SetActive(true);
                }
            }
            else if(!secondLaryer[0].activeSelf)
            {
                for (int i = 0; i < secondLaryer.Count; i++)
                {
                    secondLaryer[i].SetActive(true);
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(!collision.isTrigger)
        {
            // damagedAllies limits each ally to one hit per spawn; OnDespawned clears it.
            if(collision.GetComponent<Ally>() is Ally ally && ally != null && !damagedAllies.Contains(ally))
            {
                damagedAllies.Add(ally);
                ally.TakeDamage(sInfo.EnemyDamage);
                return;
            }
        }

        if (!collision.isTrigger)
        {
            if (collision.GetComponent<Player>() is Player player && player != null)
            {
                if (!damagedPlayer)
                {
                    damagedPlayer = true;
                    // The flag limits the player to a single hit of 25 per spawn.
                    DamagePlayer(player, sender, 25);
                }
            }
        }
    }
}
