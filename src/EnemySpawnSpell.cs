/*
 * Moves itself to the given position; spawning and despawning need no setup.
 */
using UnityEngine;

public class EnemySpawnSpell : EnemySpell
{
    public override void Init(Vector2 vec, Enemy sender)
    {
        transform.position = vec;
    }

    public override void OnDespawned()
    {
    }

    public override void OnSpawned()
    {
    }
}
