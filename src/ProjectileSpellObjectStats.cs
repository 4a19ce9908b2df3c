/*
 * Holds the inspector-tuned settings for projectile spells on top of the shared spell stats, and
 * exposes each one through a read-only property. The values group into movement (speed, friction
 * and how friction changes), lifetime, knockback, multi-projectile casting (count, spread and
 * delay) and on-ground behaviour. Nothing here computes or checks anything, so every range or
 * pairing rule below is kept by whatever code reads these values.
 */
using UnityEngine;

[System.Serializable]
public class ProjectileSpellObjectStats : SpellObjectStats {
  [SerializeField, Tooltip("Speed of the projectile in units/second.")] private float speed = 8;
  /// <summary>
  /// Friction is a drop in speed per second. With the defaults, speed falls from 8 by 1 each second
  /// while the projectile lives its 2.5 seconds.
  /// </summary>
  [SerializeField, Tooltip("Amount of decline in speed, in units/second")] private float friction = 1f;
  [SerializeField, Tooltip("Maximum lifetime of the projectile in seconds.")] private float livingTime = 2.5f;
  [SerializeField, Tooltip("How much knockback each projectile should apply to enemies when hitting them.")] private float knockBack;
  [SerializeField, Tooltip("If true, projectile spread is set to a random value within the range of projectileSpread.")] private bool randomSpread;
  /// <summary>
  /// There is no initializer, so the count is 0 unless it is set in the inspector.
  /// </summary>
  [SerializeField, Tooltip("How many projectiles should be spawned by the spell.")] private int projectileCount;
  [SerializeField, Tooltip("If the projectiles should have a spwndelay if it got multi projectiles")] private bool delayedCast;
  /// <summary>
  /// The delay in seconds between projectiles. The tooltips pair it with delayedCast, so it only
  /// matters when delayedCast is true and projectileCount is above 1.
  /// </summary>
  [SerializeField, Tooltip("How long the delay between projectiles should be")] private float delayedTimer;
  /// <summary>
  /// The spread is in degrees. randomSpread decides whether each projectile takes a random angle
  /// within this range.
  /// </summary>
  [SerializeField, Tooltip("How much the projectiles should spread from the spell aim direction, in degrees.")] private float projectileSpread;
  [SerializeField, Tooltip("Amount the friction changes over time, in units/second")] private float frictionChangeSpeed;
  [SerializeField, Tooltip("Random speed variation per projectile")] private float speedRandomVariation;
  [SerializeField, Tooltip("Whether it uses the players velocity")] private bool inheritPlayerVelocity = false;
  /// <summary>
  /// onGround, freezeRotation and hitDelay are meant for projectiles that rest on the ground. Each
  /// one defaults to off or 0.
  /// </summary>
  [SerializeField, Tooltip("Making sure if the spell is on ground and wont destroy before it's lifetime is over")] private bool onGround = false;
  [SerializeField, Tooltip("Making sure the object can't rotate if it's a onground object")] private bool freezeRotation = false;
  [SerializeField, Tooltip("A delay used if its a on ground effect")] private float hitDelay = 0f;

  public float DelayedTimer { get => delayedTimer; }
  public bool DelayedCast { get => delayedCast; }
  public float HitDelay { get => hitDelay; }
  public bool FreezeRotation { get => freezeRotation; }
  public bool OnGround { get => onGround; }
  public float Speed { get => speed; }
  public float Friction { get => friction; }
  public float KnockBack { get => knockBack; }
  public float LivingTime { get => livingTime; }
  public bool RandomSpread { get => randomSpread; }
  public int ProjectileCount { get => projectileCount; }
  public float ProjectileSpread { get => projectileSpread; }
  public float FrictionChangeSpeed { get => frictionChangeSpeed; }
  public float SpeedRandomVariation { get => speedRandomVariation; }
  public bool InheritPlayerVelocity { get => inheritPlayerVelocity; }
}
