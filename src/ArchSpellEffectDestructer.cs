using UnityEngine;

/// <summary>
/// Poolable effect that removes itself with Destroy once its countdown from Init runs out, rather
/// than returning to the pool.
/// </summary>
public class ArchSpellEffectDestructer : MonoBehaviour, IPoolableUnityObject
{
    public GameObject GameObject
    {
        // The null check on this uses Unity's overloaded equality, so a destroyed component
        // reports null instead of a dead object.
        get
        {
            // Check if game object
            if (this == null || this.gameObject == null) return null;
            // Otherwise return
            return this.gameObject;
        }
    }

    public int PrefabID
    {
        get { return prefabID; }
        set { prefabID = value; }
    }

    public bool SceneBound
    {
        get { return sceneBound; }
        set { sceneBound = value; }
    }

    private int prefabID;
    private bool sceneBound;

    private float destructionTimer;

    /// <summary>
    /// Used to initialize this poolable arch spell effect
    /// </summary>
    /// <param name="destructionTimer">Destruction timer</param>
    public void Init(float destructionTimer)
    {
        // A value of zero or below makes the next Update destroy the object.
        this.destructionTimer = destructionTimer;
    }

    /// <summary>
    /// Occurs when the object pool despawns this object
    /// </summary>
    public void OnDespawned()
    {

    }

    /// <summary>
    /// Occurs when the object pool spawns this object
    /// </summary>
    public void OnSpawned()
    {
    }

    /// <summary>
    /// Unity method, called once per frame
    /// </summary>
    private void Update()
    {
        // Check if it's time for destruction
        destructionTimer -= Time.deltaTime;
        // Time.deltaTime is scaled, so a paused game (timeScale zero) holds the effect alive.
        if (destructionTimer <= 0f)
        {
            // Destroy immediately
            Destroy(gameObject);
        }
    }
}
