/*
 * Holds the settings for trap spells on top of the shared spell stats: tick count, time between
 * ticks and start delay. The defaults are one tick and 0.2 seconds, the same as the strike stats.
 */
using UnityEngine;

[System.Serializable]
public class TrapSpellObjectStats : SpellObjectStats {
  [SerializeField, Tooltip("Time between damage ticks, if more than one.")] private float tickRate = .2f;
  [SerializeField, Tooltip("Number of times to deal damage.")] private int damageTicks = 1;
  [SerializeField, Tooltip("Delay before starting to deal damage.")] private float fireDelay;

  public float TickRate { get => tickRate; }
  public float FireDelay { get => fireDelay; }
  public int DamageTicks { get => damageTicks; }
}
