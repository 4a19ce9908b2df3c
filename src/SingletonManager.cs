using UnityEngine;

/// <summary>
/// Hands the singleton bases their asset. Each asset lives in Resources under its type's name.
/// </summary>
public class SingletonManager
{
    public static SingletonManager Instance { get; } = new SingletonManager();

    public T GetAsset<T>() where T : Object
    {
        return Resources.Load<T>(typeof(T).Name);
    }

    /// <summary>
    /// Nothing reads the instances back: each base keeps its own in its static Instance.
    /// </summary>
    public void AddInstance(ISingleton instance)
    {
    }
}
