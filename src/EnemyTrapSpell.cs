/*
 * Lays a trap at a position and shows only a shadow sprite until a player or ally steps in; it
 * then reveals its children and deals damage on ticks. After an initial FireDelay it hits everyone
 * in range, then repeats every TickRate until DamageTicks hits are done and the object is
 * destroyed. Trigger callbacks track the player flag and the ally list, and the runes found on the
 * object are invoked once in Init. The trap also returns to the pool when EnemiesInArenaIsZero
 * fires.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyTrapSpell : EnemySpell
{
    [SerializeField]
    private SpriteRenderer spriteRend = null;
    [SerializeField]
    private Animator childAnimator = null;

    private List<Ally> alliesInRange = new List<Ally>();
    private List<GameObject> children = new List<GameObject>();

    private Enemy sender;
    private int ticksLeft;
    private float currentDelay;
    private bool playerInRange;
    private float childAnimSpeed;

    private TrapSpellObjectStats sInfo;

    public override void Init(Vector2 vec, Enemy sender)
    {
        transform.position = vec;

        sInfo = SpellInfoManager.Instance.TrapStats.Find(s => s.Spell == spell);

        // The first tick waits FireDelay; later ticks wait TickRate.
        currentDelay = sInfo.FireDelay;
        ticksLeft = sInfo.DamageTicks;
        stats = sInfo;
        this.sender = sender;

        EnemyRune<EnemyTrapSpell>[] runes = GetComponents<EnemyRune<EnemyTrapSpell>>();

        for (int i = 0; i < runes.Length; i++)
        {
            runes[i].Invoke(this);
        }
    }

    private void Start()
    {
        if (childAnimator != null)
        {
            foreach (Transform child in transform)
            {
                children.Add(child.gameObject);
            }

            // Sets an animator speed that stretches one second of animation over the whole ticking
            // time: 4 ticks at 0.5 s gives 1 / 2 = 0.5. It reads ticksLeft and sInfo, so Init must
            // run before Start.
            childAnimSpeed = 1f / (ticksLeft * sInfo.TickRate);

            // Update stays off until DisableShadow runs, so with a child animator the delay counts
            // only after someone enters.
            enabled = false;
        }
    }

    private void Update()
    {
        if(GameManager.Instance.BossIsTalking)
        {
            if(childAnimator != null)
            {
                childAnimator.speed = 0f;
            }
            return;
        }
        else
        {
            if (childAnimator != null)
            {
                childAnimator.speed = childAnimSpeed;
            }
        }

        // Ticks fire only on frames after the delay has run out: DamageTicks 3 hits at ticksLeft
        // 3, 2 and 1, then the trap is destroyed.
        if (currentDelay <= 0f && ticksLeft >= 0)
        {
            if (playerInRange)
            {
                // The player hit goes through DamagePlayer with 0 as its last argument, while
                // allies take the stats damage plus RuneDamage.
                DamagePlayer(GameManager.Player, sender, 0);
            }

            for (int i = 0; i < alliesInRange.Count; i++)
            {
                alliesInRange[i].TakeDamage(stats.EnemyDamage + RuneDamage);
            }

            ticksLeft--;
            if (ticksLeft > 0)
            {
                currentDelay = sInfo.TickRate;
            }
            else
            {
                // The final tick destroys the object instead of returning it to the pool.
                Destroy(gameObject);
            }
        }
        else
        {
            // The delay only counts down on frames with no tick.
            currentDelay -= Time.deltaTime;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<Player>() != null)
        {
            playerInRange = true;
            DisableShadow();
            return;
        }
        else if (!collision.isTrigger)
        {
            if (collision.gameObject.GetComponent<Ally>() is Ally ally && ally != null)
            {
                alliesInRange.Add(ally);
                DisableShadow();
            }
        }
    }

    private void DisableShadow()
    {
        // Only the first entry does anything, because it turns the component on; it hides the
        // shadow sprite and shows the children.
        if (!enabled)
        {
            enabled = true;
            spriteRend.enabled = false;
            if(childAnimator != null)
            {
                childAnimator.speed = childAnimSpeed;
            }
            for (int i = 0; i < children.Count; i++)
            {
                children[i].SetActive(true);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<Player>() != null)
        {
            playerInRange = false;
            return;
        }
        else if (!collision.isTrigger)
        {
            if (collision.gameObject.GetComponent<Ally>() is Ally ally && ally != null)
            {
                alliesInRange.Remove(ally);
            }
        }
    }

    private void DespawnMe()
    {
        // Unity's overloaded null check fails for a destroyed object, which keeps the pool call
        // away from a trap already removed by Destroy.
        if (this != null)
        {
            UnityObjectPool.Despawn(this);
        }
    }

    public override void OnSpawned()
    {
        ticksLeft = sInfo.DamageTicks;
        spriteRend.enabled = true;
        // Subscribed here and removed in OnDespawned, so each spawn adds one handler.
        GameManager.Instance.EnemiesInArenaIsZero += DespawnMe;
    }

    public override void OnDespawned()
    {
        for(int i = 0; i < children.Count; i++)
        {
            // Each child is forced off so the reused trap starts hidden.
            children[i].SetActive(false);
        }

        // Disabling returns the trap to its dormant state, so DisableShadow reveals it again on
        // the next entry.
        enabled = false;
        playerInRange = false;
        GameManager.Instance.EnemiesInArenaIsZero -= DespawnMe;
    }
}
