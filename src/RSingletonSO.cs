using UnityEngine;

/// <summary>
/// All singletons must inherit
/// If you create a new class inherit this class with a Interface of the same name .
/// </summary>  
#pragma warning disable 1591

public abstract class RSingletonSO<T> : InspectedSO, ISingleton where T : RSingletonSO<T>
{
    private static readonly object _lockObject = new object();
    /// <summary>
    /// Static per closed type T. Once any T is destroyed, Instance returns null for T for the rest
    /// of the run.
    /// </summary>
    protected static bool _destroyed = false;
    [SerializeField]
    private bool _useAsset = false;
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
            // The lock is reentrant, so OnInstantiated can read Instance on the same thread and
            // gets _instance back.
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

                var prefab = SingletonManager.Instance.GetAsset<T>();
                _instance = prefab._useAsset ? prefab : Instantiate<T>(prefab);
                // Runs before DontDestroyOnLoad and registration. If it throws, _instance stays
                // set but is never registered.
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
