using UnityEngine;

/// <summary>
/// An object UnityObjectPool can hand out and take back.
/// </summary>
public interface IPoolableUnityObject
{
    GameObject GameObject { get; }
    int PrefabID { get; set; }
    bool SceneBound { get; set; }
    void OnSpawned();
    void OnDespawned();
}
