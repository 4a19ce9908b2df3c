using UnityEngine;

/// <summary>
/// All singletons must inherit
/// If you create a new class inherit this class with a Interface of the same name .
/// </summary>
#pragma warning disable 1591

public abstract class SCSingletonMB<T> : SelfCreateSingletonBaseMB, ISingleton where T : SCSingletonMB<T>
{
    private static readonly object _lockObject = new object();
    /// <summary>
    /// Static per T. After OnDestroy, Instance returns null instead of adding a new component.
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

                if (_instance == null)
                {
                    // _gameObject is shared by every SCSingletonMB type, so all of them live as
                    // components on one "SCSingletons" object.
                    if (_gameObject == null)
                    {
                        _gameObject = new GameObject("SCSingletons");
                        DontDestroyOnLoad(_gameObject);
                    }
                    // Unlike the other singleton bases, this one is never registered with
                    // SingletonManager.
                    _instance = _gameObject.AddComponent<T>();
                    _instance.OnInstantiated();
                }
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
