/*
 * Describes enemy waves as arrays of spawns, each placed at a polar offset from the world origin.
 * Wave.SpawnAll spawns each entry from the object pool. Afterwards it picks a new random angle and
 * distance for entries marked random, and these take effect on the next spawn.
 */
using System;
using UnityEngine;

[Serializable]
public class WaveSpawn
{
  [SerializeField]
  bool random;

  [SerializeField]
  [Range(0,360)]
  int placementAngle;
  public int PlacementAngle { get => placementAngle; set => placementAngle = value; }

  [SerializeField]
  [Range(0,100)]
  int placementDistance;
  public int PlacementDistance { get => placementDistance; set => placementDistance = value; }

  [SerializeField]
  Enemy enemyPrefab;
  public Enemy EnemyPrefab { get => enemyPrefab; set => enemyPrefab = value; }

  public Vector2 SpawnPosition
  {
    // Distance 0-100 maps to 0-20 units, so an angle of 90 with a distance of 50 gives (0, 10).
    get => new Vector3(Mathf.Cos(placementAngle * Mathf.Deg2Rad), Mathf.Sin(placementAngle * Mathf.Deg2Rad)) * (placementDistance / 100.0f) * 20f;
  }


  public void Spawn()
  {
    if(enemyPrefab)
    {
      Enemy enemy = UnityObjectPool.Spawn<Enemy>(enemyPrefab);

      enemy.transform.position = SpawnPosition;

      enemy.SpriteRenderer.enabled = true;
    }
  }

  public void isRandomSelected()
  {
    if (random == true)
    {
      random = true;
      // The int overload of Random.Range excludes the maximum, so angles are 0-359 and distances
      // 0-99.
      PlacementAngle = UnityEngine.Random.Range(0, 360);
      PlacementDistance = UnityEngine.Random.Range(0, 100);
    }
    else if (random == false)
    {
      random = false;
    }
  }
}

[Serializable]
public class Wave
{
  [SerializeField]
  WaveSpawn[] spawns = new WaveSpawn[0];
  public WaveSpawn[] Spawns { get => spawns; set => spawns = value; }

  public void SpawnAll()
  {
    foreach (WaveSpawn spawn in Spawns)
    {
      spawn.Spawn();
      // Randomising after Spawn means the first spawn of a random entry uses its inspector values.
      spawn.isRandomSelected();
    }
  }
}
