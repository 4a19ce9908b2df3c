/*
 * Holds the settings for strike spells on top of the shared spell stats: how many damage ticks,
 * the time between them, the initial delay, and whether the object spawns on damage or before it.
 * It also carries a runtime target position.
 */
using UnityEngine;

[System.Serializable]
public class StrikeSpellObjectStats : SpellObjectStats {
  [SerializeField, Tooltip("Number of times to deal damage.")] private int damageTicks = 1;
  [SerializeField, Tooltip("Time between damage ticks, if more than one.")] private float tickRate = .2f;
  [SerializeField, Tooltip("Delay before starting to deal damage.")] private float fireDelay;
  [SerializeField, Tooltip("Spawn object when damage is dealt or before.")] private bool spawnObjectOnDamageDealt = true;
  /// <summary>
  /// This is not saved with the asset and is writable within the assembly, unlike the read-only
  /// settings above. It holds the strike position set at runtime.
  /// </summary>
  [System.NonSerialized] internal Vector2 StrikeSpellPos;

  public float TickRate { get => tickRate; }
  public float FireDelay { get => fireDelay; }
  public int DamageTicks { get => damageTicks; }
  public bool SpawnObjectOnDamageDealt { get => spawnObjectOnDamageDealt; }
}
