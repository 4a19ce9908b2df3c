using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands the singleton bases their asset and keeps the instances made from them. Each asset lives
/// in Resources under its type's name.
/// </summary>
public class SingletonManager
{
    private readonly List<ISingleton> _instances = new List<ISingleton>();

    public static SingletonManager Instance { get; } = new SingletonManager();

    public T GetAsset<T>() where T : Object
    {
        return Resources.Load<T>(typeof(T).Name);
    }

    public void AddInstance(ISingleton instance)
    {
        _instances.Add(instance);
    }
}
