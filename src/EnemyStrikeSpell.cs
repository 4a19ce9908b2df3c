/*
 * Drives a delayed area strike of one of two kinds, chosen by the stats' spell. A meteor prop
 * falls 10 units over FireDelay seconds; on landing it runs its runes, hides the prop and shadow,
 * damages allies in range and the player, and shows the finished effect. A lightning strike waits
 * lightningDelay seconds, then runs its runes, shows the prop, hides the shadow and damages the
 * player and allies. Trigger callbacks keep the player flag and ally list current, animations and
 * timers halt while the boss talks, and OnDespawned resets the fall for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyStrikeSpell : EnemySpell, IDisable
{
    [SerializeField]
    private float lightningDelay = 1.5f;
    [SerializeField]
    private float spriteMidPixels;
    [SerializeField]
    private GameObject strikeDoneHierarchy = null;
    [SerializeField]
    private Animator shadowAnimHierarchy = null;
    [SerializeField]
    private Transform meteorPropHierarchy = null;
    [SerializeField]
    private EnemyDoubleStrike doubleStrike = null;

    /// <summary>
    /// Remaining fall distance for the meteor; OnDespawned resets it to 10.
    /// </summary>
    private float distance = 10f;
    private float speed;
    private List<Ally> alliesInRange = new List<Ally>();
    private Enemy sender;
    private float animSpeed;
    private bool playerInRange;
    private float lightningDelayTimer;
    private StrikeSpellObjectStats sInfo;

    private Animator meteorAnimHierarchy;

    EnemyRune<StrikeSpellObjectStats>[] runes;

    public override void Init(Vector2 vec, Enemy sender)
    {
        lightningDelayTimer = lightningDelay;

        transform.position = vec;

        sInfo = SpellInfoManager.Instance.StrikeStats.Find(s => s.Spell == spell);
        // Fall speed covers the 10 units in exactly FireDelay seconds: FireDelay 2 gives 5 units
        // per second.
        speed = distance / sInfo.FireDelay;

        this.sender = sender;

        runes = GetComponents<EnemyRune<StrikeSpellObjectStats>>();

        for (int i = 0; i < runes.Length; i++)
        {
            // Each rune is told who cast it before it is invoked on impact.
            runes[i].Caster = sender;
        }
    }

    private void Start()
    {
        // Start runs once per object and reads sInfo, so Init must come before the first frame,
        // and FireDelay must exceed 0.05. An animator speed of 1 with FireDelay 2 becomes 1 /
        // 1.95, about 0.51, and is cached so it can be restored after a pause.
        shadowAnimHierarchy.speed /= sInfo.FireDelay - 0.05f;
        animSpeed = shadowAnimHierarchy.speed;
        meteorAnimHierarchy = meteorPropHierarchy.GetComponent<Animator>();
    }

    private void Update()
    {
        if (GameManager.Instance.BossIsTalking)
        {
            // Pauses both animators and skips all timers while the boss talks.
            shadowAnimHierarchy.speed = 0f;
            meteorAnimHierarchy.speed = 0f;
            return;
        }
        else
        {
            shadowAnimHierarchy.speed = animSpeed;
            meteorAnimHierarchy.speed = 1f;
        }

        switch (sInfo.Spell)
        {
            case SpellEnum.Meteor:
                if (distance > 0)
                {
                    var move = speed * Time.deltaTime;
                    // Translate with no space argument moves the prop down in its own local space.
                    meteorPropHierarchy.Translate(new Vector2(0f, -move));
                    distance -= move;
                    // The impact branch runs once, because distance only reaches zero here and the
                    // outer check then fails.
                    if (distance <= 0)
                    {
                        // The position is stored in the stats before the runes run, so they can
                        // read the impact point.
                        sInfo.StrikeSpellPos = transform.position;

                        for (int i = 0; i < runes.Length; i++)
                        {
                            runes[i].Invoke(sInfo);
                        }

                        meteorPropHierarchy.gameObject.SetActive(false);
                        shadowAnimHierarchy.gameObject.SetActive(false);

                        for (int i = 0; i < alliesInRange.Count; i++)
                        {
                            alliesInRange[i].TakeDamage((int)sInfo.EnemyDamage);
                        }

                        if (playerInRange)
                        {
                            // Meteor passes 30 here, where lightning passes 50.
                            DamagePlayer(GameManager.Player, sender, 30);
                        }

                        if (strikeDoneHierarchy != null)
                        {
                            strikeDoneHierarchy.SetActive(true);
                        }
                    }
                }
                break;
            case SpellEnum.Lightningstrike:

                // Lightning triggers once, on the frame the delay timer crosses zero; Init resets
                // the timer for the next cast.
                if (lightningDelayTimer > 0)
                {
                    lightningDelayTimer -= Time.deltaTime;
                    if (lightningDelayTimer <= 0)
                    {
                        sInfo.StrikeSpellPos = transform.position;

                        for (int i = 0; i < runes.Length; i++)
                        {
                            runes[i].Invoke(sInfo);
                        }

                        meteorPropHierarchy.gameObject.SetActive(true);
                        shadowAnimHierarchy.gameObject.SetActive(false);

                        if (playerInRange)
                        {
                            DamagePlayer(GameManager.Player, sender, 50);
                        }

                        for (int i = 0; i < alliesInRange.Count; i++)
                        {
                            // Allies take half the stats damage, so 40 gives 20.
                            alliesInRange[i].TakeDamage(sInfo.EnemyDamage / 2f);
                        }
                    }
                }
                break;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<Player>() != null)
        {
            // The player counts through any of its colliders; allies count only through
            // non-trigger ones.
            playerInRange = true;
            return;
        }
        else if (!collision.isTrigger)
        {
            if (collision.gameObject.GetComponent<Ally>() is Ally ally && ally != null)
            {
                alliesInRange.Add(ally);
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

    public override void OnSpawned()
    {
        if (spell == SpellEnum.Meteor)
        {
            shadowAnimHierarchy.gameObject.SetActive(true);
            meteorPropHierarchy.gameObject.SetActive(true);
        }
        else if (spell == SpellEnum.Lightningstrike)
        {
            // Lightning starts with only the shadow showing; the prop appears at the strike.
            shadowAnimHierarchy.gameObject.SetActive(true);
        }
    }

    public override void OnDespawned()
    {
        playerInRange = false;
        distance = 10f;
        // Puts the prop back above the target: with spriteMidPixels 8, the local y is 10 + 8 / 16
        // = 10.5.
        meteorPropHierarchy.localPosition = new Vector3(0f, distance + spriteMidPixels / 16f, 0f);
    }

    /// <summary>
    /// Hides the meteor prop's object and returns the strike to the pool early.
    /// </summary>
    public void Disable()
    {
        meteorAnimHierarchy.gameObject.SetActive(false);
        UnityObjectPool.Despawn(this);
    }
}
