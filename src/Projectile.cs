/*
 * Moves an enemy-side projectile, or with detectAlly set one that hits enemies, slowing it by
 * friction that grows over time and running per-frame runes. Projectiles with an
 * EnemyProjectileSpell owner are handed back through DespawnProjectile; ownerless ones are
 * destroyed, often after spawning a hit effect that is set to destroy itself. Init sets the motion
 * and filters the owner's runes. Without Init, Start aims the projectile at TargetPos at a fixed
 * speed. OnTriggerEnter2D deals damage at most once per Init, through the damageGiven flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class Projectile : MonoBehaviour
{
    [SerializeField]
    internal EnemyProjectileSpell owner;
    [SerializeField]
    internal GameObject hitEffect;
    /// <summary>
    /// Speed in units per second that Start uses when the projectile was never initialised.
    /// </summary>
    [SerializeField]
    private float nonSpellSpeedTimer = 20;
    internal Enemy sender;
    internal Ally Caster;
    public bool detectAlly;
    /// <summary>
    /// Set once damage is dealt, so later trigger contacts are ignored until the next Init.
    /// </summary>
    private bool damageGiven;
    internal bool SetPlayerInvincible = true;

    public SpellElement[] spellElement;
    /// <summary>
    /// Runes kept for this flight: only the owner's runes that returned true in Init. Update calls
    /// them every frame.
    /// </summary>
    internal System.Collections.Generic.List<EnemyRune<Projectile>> Runes = new System.Collections.Generic.List<EnemyRune<Projectile>>();
    internal float Friction, FrictionChangeSpeed;
    internal Vector2 Velocity;

    internal SpellObject SpellObject;
    internal bool Initialized;

    public int Damage { get; set; }
    public float AliveTime { get; set; }

    public Vector3 TargetPos { get; set; }

    public void Init(int damage, float livingTime, float friction, float frictionChangeSpeed, Vector2 velocity, bool setPlayerInvincible,Enemy sender = null, bool detectAlly = false, SpellElement[] spellElement = null)
    {
        damageGiven = false;
        SetPlayerInvincible = setPlayerInvincible;
        Initialized = true;
        Damage = damage;
        AliveTime = livingTime;
        Friction = friction;
        FrictionChangeSpeed = frictionChangeSpeed;
        Velocity = velocity;
        this.sender = sender;
        this.spellElement = spellElement;
        this.detectAlly = detectAlly;

        Runes.Clear();
        // Each owner rune is invoked once with this projectile and kept only if it returns true,
        // so Init needs a non-null owner.
        for (int i = 0; i < owner.Runes.Length; i++)
        {
            if (owner.Runes[i].Invoke(this))
            {
                Runes.Add(owner.Runes[i]);
            }
        }
    }

    #region UnityCB
    void Start()
    {
        // Without Init, the projectile is aimed at TargetPos at nonSpellSpeedTimer speed. Example:
        // a target 3 right and 4 up gives direction (0.6, 0.8), and with the default 20 the
        // velocity is (12, 16).
        if (!Initialized)
        {
            var movementdirection = TargetPos - transform.position;
            movementdirection.Normalize();
            Velocity = movementdirection * nonSpellSpeedTimer;
        }
    }

    void Update()
    {
        // While a boss is talking, the projectile freezes completely, including its AliveTime
        // countdown.
        if (UnitySingleton<GameManager>.Instance.BossIsTalking)
        {
            return;
        }

        Friction += FrictionChangeSpeed * Time.deltaTime;
        Velocity = Vector2.MoveTowards(Velocity, Vector2.zero, Friction * Time.deltaTime);

        // Runes run after friction and before movement, so a rune that changes Velocity affects
        // this frame's step.
        for (int i = 0; i < Runes.Count; i++)
        {
            Runes[i].Invoke(this);
        }

        var movement = Velocity * Time.deltaTime;
        transform.position += (Vector3)movement;

        var euler = transform.rotation.eulerAngles;
        euler.z = Mathf.Atan2(Velocity.y, Velocity.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(euler);

        AliveTime -= Time.deltaTime;

        // A stopped projectile ends before the lifetime check. An ownerless one is destroyed here
        // without a hit effect.
        if (Velocity == Vector2.zero)
        {
            if(owner != null)
            {
                owner.DespawnProjectile(this);
            }
            else
            {
                Destroy(gameObject);
            }
        }
        else if (AliveTime <= 0 && owner != null)
        {
            owner.DespawnProjectile(this);
        }  
        else if(AliveTime <= 0)
        {
            // Ownerless and out of time: the hit effect is set to destroy itself instead of only
            // disabling, and then the projectile is destroyed.
            if (hitEffect != null)
            {
                var g = Instantiate(hitEffect);
                g.transform.position = transform.position;
                g.transform.rotation = transform.rotation;
                var f = g.GetComponent<FadeOut>();
                if(f != null)
                {
                    f.disableGameObject = false;
                    f.destroy = true;
                }
                g.gameObject.SetActive(true);
            }
            if (owner == null)
            {
                Destroy(gameObject);
            }
        }
    }
    #endregion
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only the first damaging contact counts; Init resets damageGiven.
        if (damageGiven)
        {
            return;
        }

        var player = other.gameObject.GetComponent<Player>();
        var ally = other.gameObject.GetComponent<Ally>();
        var enemy = other.gameObject.GetComponent<Enemy>();

        // With detectAlly, the projectile hits enemies and skips the player branch; only solid
        // (non-trigger) colliders react.
        if (detectAlly)
        {
            if (!other.isTrigger)
            {
                if(enemy != null)
                {
                    // A linked SpellObject routes damage through its own DamageEnemy; otherwise
                    // the raw Damage and spellElement are applied.
                    if (SpellObject != null)
                    {
                        SpellObject.DamageEnemy(enemy, 1);
                        damageGiven = true;
                    }
                    else
                    {
                        enemy.TakeDamage(Damage, spellElement, SpellType.Projectile, false);
                        damageGiven = true;
                    }
                    
                }
                
                // Any solid collider, enemy or not, reaches this point. With an owner, the hit
                // effect is spawned if one is set, and the projectile is despawned only when none
                // is set.
                if (owner != null)
                {
                    if (hitEffect != null)
                    {
                        var g = Instantiate(hitEffect);
                        g.transform.position = transform.position;
                        g.transform.rotation = transform.rotation;
                        var f = g.GetComponent<FadeOut>();
                        if (f != null)
                        {
                            f.disableGameObject = false;
                            f.destroy = true;
                        }
                        g.gameObject.SetActive(true);
                    }
                    else
                    {
                        owner.DespawnProjectile(this);
                    }
                }
                else
                {
                    // The caster's own ally is passed over. When Caster is null, a collider
                    // without an Ally component also matches and returns here.
                    if (ally == Caster)
                        return;

                    if (hitEffect != null)
                    {
                        var g = Instantiate(hitEffect);
                        g.transform.position = transform.position;
                        g.transform.rotation = transform.rotation;
                        var f = g.GetComponent<FadeOut>();
                        if (f != null)
                        {
                            f.disableGameObject = false;
                            f.destroy = true;
                        }
                        g.gameObject.SetActive(true);
                    }

                    Destroy(gameObject);
                }

                
            }
        }
        else
        {
            // Tagged trigger colliders end the projectile, but execution still goes on to the
            // player and ally checks below in the same call.
            if (other.isTrigger)
            {
                if (other.gameObject.CompareTag("Untagable"))
                {
                    if (owner != null)
                    {
                        owner.DespawnProjectile(this);
                    }
                    else
                    {
                        if (hitEffect != null)
                        {
                            var g = Instantiate(hitEffect);
                            g.transform.position = transform.position;
                            g.transform.rotation = transform.rotation;
                            var f = g.GetComponent<FadeOut>();
                            if (f != null)
                            {
                                f.disableGameObject = false;
                                f.destroy = true;
                            }
                            g.gameObject.SetActive(true);
                        }

                        Destroy(gameObject);
                    }
                }
            }
            
            if (player != null)
            {
                if (owner != null)
                {
                    // With an owner, damage goes through the owner's DamagePlayer before the
                    // projectile is despawned.
                    owner.DamagePlayer(player, sender, 0);
                    owner.DespawnProjectile(this);
                    damageGiven = true;
                }
                else
                {
                    if(sender != null)
                    {
                        // The sender's LessDamageDealt is subtracted: Damage 10 with
                        // LessDamageDealt 3 deals 7.
                        player.TakeDamage(Damage - sender.LessDamageDealt, sender);
                    }
                    else
                    {
                        player.TakeDamage(Damage);
                    }
                    
                    damageGiven = true;

                    if (hitEffect != null)
                    {
                        var g = Instantiate(hitEffect);
                        g.transform.position = transform.position;
                        g.transform.rotation = transform.rotation;
                        var f = g.GetComponent<FadeOut>();
                        if(f != null)
                        {
                            f.disableGameObject = false;
                            f.destroy = true;
                        }
                        g.gameObject.SetActive(true);
                    }

                    Destroy(gameObject);
                }
            }
            else if (ally != null)
            {
                // The caster ally and any ally trigger collider are ignored, so only an ally's
                // solid body takes the hit.
                if (ally == Caster || other.isTrigger)
                {
                    return;
                }

                ally.TakeDamage(Damage);
                if (owner != null)
                {
                    owner.DespawnProjectile(this);
                }
                else
                {
                    if (hitEffect != null)
                    {
                        var g = Instantiate(hitEffect);
                        g.transform.position = transform.position;
                        g.transform.rotation = transform.rotation;
                        var f = g.GetComponent<FadeOut>();
                        if (f != null)
                        {
                            f.disableGameObject = false;
                            f.destroy = true;
                        }
                        g.gameObject.SetActive(true);
                    }

                    Destroy(gameObject);
                }
                
            }
        }
    }
}
