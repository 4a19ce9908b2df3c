using UnityEngine;

/// <summary>
/// All singletons must inherit
/// If you create a new class inherit this class with a Interface of the same name .
/// </summary>  
#pragma warning disable 1591


public abstract class SceneSingletonMB<T> : MonoBehaviour, ISingleton where T : SceneSingletonMB<T>
{
    /// <summary>
    /// No destroyed flag. When the scene object is gone, Unity's null check makes the next read
    /// search the scene again.
    /// </summary>
    private static readonly object _lockObject = new object();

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
                if (_instance == null)
                {
                    // Search for existing instance.
                    _instance = FindObjectOfType<T>();

                    // if instance does not already exisit, ignore it.
                    if (_instance == null)
                    {
                        // Returns null when no object of type T exists in the scene. Nothing is
                        // created.
                        return default(T);
                    }

                    _instance.OnInstantiated();
                }

                return _instance;
            }
        }
    }

    /// <summary>
    /// If Instance already found this object, Awake returns early, so OnInstantiated runs once per
    /// object. Any later duplicate destroys its own GameObject.
    /// </summary>
    private void Awake()
    {
        if (_instance != null)
        {
            if (_instance.GetInstanceID() != GetInstanceID())
            {
                Destroy(gameObject);
            }
            return;
        }

        _instance = this as T;
        OnInstantiated();
    }
}
