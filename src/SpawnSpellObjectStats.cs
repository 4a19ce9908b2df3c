/*
 * Holds the settings for spells that spawn an ally on top of the shared spell stats: health,
 * movement, normal attack timing and an optional special attack. The special values are only
 * meaningful when hasSpeciel is true. Properties give read-only access, and some of their names
 * differ from the fields they wrap.
 */
using UnityEngine;

[System.Serializable]
public class SpawnSpellObjectStats : SpellObjectStats {
  [SerializeField, Tooltip("Health of the spawned ally")] private int health;
  [SerializeField, Tooltip("The time between each tick of decay damage")] private float aliveTime;
  [SerializeField, Tooltip("How fast the spawned ally moves")] private float moveSpeed;
  [SerializeField, Tooltip("How fast the ally accelerates")] private float moveAccel;
  /// <summary>
  /// This is the only field with a non-zero default. All other ranges and times start at 0 unless
  /// they are set in the inspector.
  /// </summary>
  [SerializeField] private float attackRange = 3f;
  [SerializeField, Tooltip("How much time the deathanimation rune")] private float deathAnimationTime;
  [SerializeField, Tooltip("The duration of the attack animation")] private float attackTimer;
  /// <summary>
  /// This is measured inside the attack animation, so it should not be longer than attackTimer.
  /// </summary>
  [SerializeField, Tooltip("The delay before the attack animation is at the damage dealing point")] private float attackDamageDelayTime;
  [SerializeField] private float timeBetweenAttacks;
  [SerializeField, Tooltip("If this is false the values with speciel in it wont be needed")] private bool hasSpeciel;

  /// <summary>
  /// These four values mirror the normal attack fields for the special attack. They are read only
  /// when HasSpeciel is true.
  /// </summary>
  [SerializeField] private float specielAttackRange;
  [SerializeField] private float timeBetweenSpeciels;
  [SerializeField] private float specielAttackTime;
  [SerializeField] private float specielAttackDamageDelayTime;

  public int Health { get => health; }
  public float AliveTime { get => aliveTime; }
  public float MoveSpeed { get => moveSpeed; }
  public float MoveAccel { get => moveAccel; }

  public bool HasSpeciel { get => hasSpeciel; }
  public float AttackRange { get => attackRange; }
  /// <summary>
  /// The property name is AttackTime, but it returns the attackTimer field.
  /// </summary>
  public float AttackTime { get => attackTimer; }
  public float SpecielAttackTime { get => specielAttackTime; }
  public float TimeBetweenAttacks { get => timeBetweenAttacks; }
  public float DeathAnimationTime { get => deathAnimationTime; }
  public float SpecielAttackRange { get => specielAttackRange; }
  public float TimeBetweenSpeciels { get => timeBetweenSpeciels; }
  public float AttackDamageDelayTime { get => attackDamageDelayTime; }
  public float SpecielAttackDamageDelayTime { get => specielAttackDamageDelayTime; }
}
