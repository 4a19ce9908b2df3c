using UnityEngine;

/// <summary>
/// All singletons must inherit
/// If you create a new class inherit this class with a Interface of the same name .
/// </summary>  
#pragma warning disable 1591


public abstract class RSingletonMB<T> : MonoBehaviour, ISingleton where T : RSingletonMB<T>
{
    private static readonly object _lockObject = new object();
    /// <summary>
    /// Static per T. After OnDestroy, Instance returns null instead of instantiating again.
    /// </summary>
    protected static bool _destroyed = false;

    private static T _instance;

    /// <summary>
    /// This is called on instantiation.
    /// </summary>
    public abstract void OnInstantiated();

    /// <summary>
    /// The Singleton's instance.
    /// </summary>
    public static T Instance
    {
        get
        {
            lock (_lockObject)
            {
                if (_destroyed)
                {
                    return default(T);
                }

                if (_instance != null)
                {
                    return _instance;
                }

                // Always clones the registered prefab, unlike RSingletonSO, which can use the
                // asset itself.
                var prefab = SingletonManager.Instance.GetAsset<T>();
                _instance = Instantiate(prefab);
                // Runs before DontDestroyOnLoad and registration with SingletonManager.
                _instance.OnInstantiated();
                DontDestroyOnLoad(_instance);
                SingletonManager.Instance.AddInstance(_instance);
                return _instance;
            }
        }
    }

    /// <summary>
    /// Called when the object is destroyed. Be sure to call base.OnDestroy() if overridden.
    /// </summary>
    protected virtual void OnDestroy()
    {
        _destroyed = true;
    }
}
