/*
 * A serializable struct that holds one array of Vector2 spawn positions.
 */
using UnityEngine;

[System.Serializable]
public struct VectorPack
{
    public Vector2[] SpawnPositions;
}
