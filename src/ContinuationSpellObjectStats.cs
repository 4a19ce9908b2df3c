/*
 * Adds a tick rate and a movement flag to the shared spell stats for continuation spells.
 */
using UnityEngine;

[System.Serializable]
public class ContinuationSpellObjectStats : SpellObjectStats {
  [SerializeField] private float tickRate;
  [SerializeField] private bool allowMovement;

  public float TickRate { get => tickRate; }
  public bool AllowMovement { get => allowMovement; }
}
