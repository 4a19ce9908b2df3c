/*
 * Moves a player-cast projectile whose speed decays under growing friction, and turns it to face
 * its direction of travel unless rotation is frozen. A projectile ends in one of two ways: it is
 * destroyed, with an optional hit effect, when destroyMe is set, or it is handed back to its owner
 * through DespawnProjectile. An airborne projectile ends when it stops, when its lifetime runs
 * out, or when it hits a tagged trigger or an enemy; before dealing damage it applies the owner's
 * runes. Ground projectiles only track which enemies overlap them. Init must run before Update,
 * which reads Owner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerProjectile : MonoBehaviour
{
    #region Private Fields

    /// <summary>
    /// Enemies already hit (airborne) or now overlapping (ground). Init clears it, so a reused
    /// projectile starts empty.
    /// </summary>
    private List<Enemy> enemiesInsideRange = new List<Enemy>();

    [SerializeField]
    private GameObject hitEffect;
    private bool onGround, initialized, freezeRot, destroyMe;
    private float friction, frictionChangeSpeed, lifetime, currentDelay, knockback, maxDelay;
    private SpellEnum spell;
    private Vector2 velocity;
    private ProjectileSpellObjectStats sInfo;
    /// <summary>
    /// Shared across hits: runes write Explode, EventHandler and PierceEnemy into it, and
    /// OnTriggerEnter2D resets the first two after each airborne collision.
    /// </summary>
    private CustomEventArgs args = new CustomEventArgs();

    #endregion

    #region Public Properties

    public SpellEnum Spell { get { return spell; } }
    public Vector2 Velocity { get { return velocity; } set { velocity = value; } }

    #endregion

    #region Internal Fields

    internal ProjectileSpellObject Owner;

    #endregion

    #region Public Methods

    public void Init(ProjectileSpellObject owner, Vector2 velocity, float friction, float frictionChangeSpeed,
        float lifetime, float knockback, bool onGround, bool frezeRotation, SpellEnum spell, float delay, bool destroy = false)
    {
        // Clearing matters for pooled reuse; without it, enemies hit on a previous flight would
        // stay immune.
        this.enemiesInsideRange.Clear();

        initialized = true;
        freezeRot = frezeRotation;
        this.onGround = onGround;
        Owner = owner;
        this.velocity = velocity;
        this.friction = friction;
        this.frictionChangeSpeed = frictionChangeSpeed;
        this.lifetime = lifetime;
        this.knockback = knockback;
        this.spell = spell;
        currentDelay = delay;
        maxDelay = currentDelay;
        destroyMe = destroy;

        // With rotation frozen, the projectile keeps zero rotation for its whole flight, because
        // Update then never writes the rotation.
        if (freezeRot)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
    }

    #endregion

    #region Unity CBs
    private void Start()
    {
        if (freezeRot)
        {
            sInfo = SpellInfoManager.Instance.ProjectileStats.Find(s => s.Spell == spell);
        }
    }

    private void Update()
    {
        // The owner may reshape Velocity every frame before friction is applied.
        if (Owner.VelocityManipulation != null)
        {
            Owner.VelocityManipulation.Invoke(this);
        }

        // Friction itself grows over time, so the slowdown speeds up. Example: velocity (10, 0),
        // friction 5, frictionChangeSpeed 0 and a 0.1 s frame give a step of 0.5 and velocity
        // (9.5, 0). MoveTowards never overshoots, so velocity settles exactly on zero.
        friction += frictionChangeSpeed * Time.deltaTime;
        velocity = Vector2.MoveTowards(velocity, Vector2.zero, friction * Time.deltaTime);

        // Ground projectiles are exempt and may sit still; an airborne one ends as soon as it
        // stops.
        if (velocity == Vector2.zero && !onGround)
        {
            if (destroyMe)
            {
                if (hitEffect != null)
                {
                    var g = Instantiate(hitEffect);
                    g.transform.position = transform.position;
                    g.transform.rotation = transform.rotation;
                }
                Destroy(gameObject);
            }
            else
            {
                Owner.DespawnProjectile(this);
            }
        }

        var movement = velocity * Time.deltaTime;
        transform.position += (Vector3)movement;

        var euler = transform.rotation.eulerAngles;
        // Points the projectile along its velocity; at zero velocity Atan2 returns 0.
        euler.z = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;

        if (!freezeRot)
        {
            transform.rotation = Quaternion.Euler(euler);
        }

        // A lifetime of zero or less at Init means no time limit; only a positive value counts
        // down and expires.
        if (lifetime > 0)
        {
            lifetime -= Time.deltaTime;
            if (lifetime <= 0)
            {
                if (destroyMe)
                {
                    if (hitEffect != null)
                    {
                        var g = Instantiate(hitEffect);
                        g.transform.position = transform.position;
                        g.transform.rotation = transform.rotation;
                    }
                    Destroy(gameObject);
                }
                else
                {
                    Owner.DespawnProjectile(this);
                }
            }
        }
        currentDelay -= Time.deltaTime;
    }  

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (onGround)
        {
            var enemy = collision.GetComponent<Enemy>();
            if (enemy != null)
            {
                enemiesInsideRange.Remove(enemy);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // For ground projectiles, any entering collider resets currentDelay to zero.
        if (onGround)
        {
            currentDelay = 0;
        }

        if (!onGround)
        {
            // Only trigger colliders tagged Untagable stop an airborne projectile here; solid
            // colliders fall through to the enemy check.
            if (collision.isTrigger)
            {
                if (collision.gameObject.CompareTag("Untagable"))
                {
                    if (destroyMe)
                    {
                        if (hitEffect != null)
                        {
                            var g = Instantiate(hitEffect);
                            g.transform.position = transform.position;
                            g.transform.rotation = transform.rotation;
                        }
                        Destroy(gameObject);
                    }
                    else
                    {
                        Owner.DespawnProjectile(this);
                    }
                    return;
                }
            }

            var enemy = collision.GetComponent<Enemy>();
            if (enemy != null)
            {
                // Every owner rune runs on each enemy hit and may set fields of the shared args.
                for (int i = 0; i < Owner.ProjectileRunes.Count; i++)
                {
                    Owner.ProjectileRunes[i].Invoke(this, args);
                }

                // The explosion handler is attached only around this hit's possible DamageEnemy
                // call and removed right after, so it affects just this hit.
                if (args.Explode)
                {
                    enemy.BeforeTakeDamage += args.EventHandler;
                }

                // An enemy is damaged at most once per flight, because airborne projectiles never
                // remove entries on exit.
                if (!enemiesInsideRange.Contains(enemy))
                {
                    enemiesInsideRange.Add(enemy);
                    Owner.DamageEnemy(enemy, 1);
                }

                enemy.BeforeTakeDamage -= args.EventHandler;
                args.EventHandler = null;

                // A piercing projectile shows a label and keeps flying; otherwise it ends on the
                // first enemy it hits.
                if (args.PierceEnemy)
                {
                    GameManager.ObjectBuilder.BuildFlyingLabelText(transform.position, LocalizationKit.Instance[TextMarker.Pierced], PlayerCasting.Instance.PickUp, false);
                }
                else if (destroyMe)
                {
                    if (hitEffect != null)
                    {
                        var g = Instantiate(hitEffect);
                        g.transform.position = transform.position;
                        g.transform.rotation = transform.rotation;
                    }
                    Destroy(gameObject);
                }
                else
                {
                    Owner.DespawnProjectile(this);
                }
            }
            args.EventHandler = null;
            args.Explode = false;
        }
        else
        {
            // Ground projectiles record overlapping enemies without damaging them, and
            // OnTriggerExit2D removes them again.
            var enemy = collision.GetComponent<Enemy>();
            if (enemy != null)
            {
                enemiesInsideRange.Add(enemy);
            }
        }
    } 

    #endregion
}
