/*
 * Base stats shared by every spell object kind: name, cooldown, base damage, resource cost and
 * type, elements, channeling time, per-rune damage bonus and crit settings. Damage comes out in
 * two ways: player damage scaled by the current player level with a random crit, and enemy damage
 * as a fixed fraction of the base.
 */
using UnityEngine;

[System.Serializable]
public abstract class SpellObjectStats {
  [SerializeField] private string spellName;
  [SerializeField] private float cooldown = 1;
  [SerializeField, Tooltip("The damage for each tick in each spell")] private float damage;
  [SerializeField] private SpellEnum spell;
  [SerializeField] private int resourceCost;
  [SerializeField] private SpellElement[] elements;
  [SerializeField] private float channelingTime;
  [SerializeField] private ResourceType resourceType = ResourceType.Mana;
  [SerializeField] private int extraDamageForEachRune;
  [SerializeField] private float critChance;
  [SerializeField] private float critMultiplier;


  /// <summary>
  /// Adds the player's current level to the base damage. A crit happens when Random.value is below
  /// critChance, and then the sum is multiplied by critMultiplier. For example, damage 10, level 3
  /// and multiplier 2 give 26 on a crit and 13 otherwise. crit is only ever set to true here, so
  /// the caller must pass it in as false.
  /// </summary>
  public float PlayerDamage(ref bool crit) {
    if(Random.value < critChance) {
      crit = true;
      return (damage + PlayerInfo.Instance.CurrentLvl) * critMultiplier;
    } else {

      return damage + PlayerInfo.Instance.CurrentLvl;
    }
  }
  /// <summary>
  /// Enemies get the base damage divided by 1.2, with no level bonus and no crit. A damage of 12
  /// gives 10.
  /// </summary>
  public float EnemyDamage { get { return damage / 1.2f; } }

  public SpellEnum Spell { get => spell; }
  public float Cooldown { get => cooldown; }
  public int ResourceCost { get => resourceCost; }
  public SpellElement[] Elements { get => elements; }
  public float ChannelingTime { get => channelingTime; }
  public ResourceType ResourceType { get => resourceType; }
  public int ExtraDamageForEachRune { get => extraDamageForEachRune; }
}
