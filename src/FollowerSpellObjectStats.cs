/*
 * Holds the settings for follower spells on top of the shared spell stats: their lifetime, their
 * orbit speed and distance, and how many to spawn.
 */
using UnityEngine;

[System.Serializable]
public class FollowerSpellObjectStats : SpellObjectStats {
  [SerializeField] private float lifeTime;
  [SerializeField] private float orbitSpeed;
  [SerializeField] private float orbitDistance;
  /// <summary>
  /// There is no initializer, so this stays 0 unless it is set in the inspector.
  /// </summary>
  [SerializeField] private int followersToSpawn;


  public float LifeTime { get => lifeTime;}
  public float OrbitSpeed { get => orbitSpeed; }
  public float OrbitDistance { get => orbitDistance; }
  public int FollowersToSpawn { get => followersToSpawn; }
}
