using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Pools instances per prefab instance ID; persistent pools survive scene changes, scene-bound
/// pools are destroyed.
/// </summary>
public static class UnityObjectPool
{
    static Dictionary<int, List<IPoolableUnityObject>> activePool=new Dictionary<int, List<IPoolableUnityObject>>();
    static Dictionary<int, List<IPoolableUnityObject>> inactivePool = new Dictionary<int, List<IPoolableUnityObject>>();

    static Dictionary<int, List<IPoolableUnityObject>> activePoolSceneBound = new Dictionary<int, List<IPoolableUnityObject>>();
    static Dictionary<int, List<IPoolableUnityObject>> inactivePoolSceneBound = new Dictionary<int, List<IPoolableUnityObject>>();

    static UnityObjectPool()
    {
        // Static constructor runs on first use, so scene-unload cleanup starts only once the pool
        // is touched.
        SceneManager.sceneUnloaded += DespawnAtScene;

    }
    private static void DespawnAtScene(Scene arg0)
    {
        //KEEP IN SYNC WITH NAME IN SCENES MANAGER CLASS
        if(arg0.name=="Preview Scene")
        {
            return;
        }
        if (!(arg0.name=="Loading"))
            DespawnAll();
    }



    /// <summary>
    /// OBS must have done despawn on all spells before calling this!
    /// despawns all standard pools, want these to persist across scene
    /// </summary>
    public static void DespawnAll()
    {
      
        // Clears the spell list first so no spell keeps references to objects returned below.
        if (UnitySingleton<GameManager>.Instance.ActiveSpells != null)
        {
            UnitySingleton<GameManager>.Instance.ActiveSpells.Clear();
        }
        foreach (KeyValuePair<int, List<IPoolableUnityObject>> k in activePoolSceneBound)
        {
            for (int i = 0; i < k.Value.Count; i++)
            {
                if (k.Value[i] != null &&  k.Value[i].GameObject!=null)
                {
                    MonoBehaviour.Destroy(k.Value[i].GameObject);
                }
            }
        }

        foreach (KeyValuePair<int, List<IPoolableUnityObject>> k in inactivePoolSceneBound)
        {
            for (int i = 0; i < k.Value.Count; i++)
            {
                
                if (k.Value[i] != null && k.Value[i].GameObject != null)
                {
                 
                    MonoBehaviour.Destroy(k.Value[i].GameObject);
                }
            }
        }
        activePoolSceneBound.Clear();
        inactivePoolSceneBound.Clear();
        // Persistent objects are deactivated and moved to their inactive list; this relies on
        // every active key also having an inactive list.
        foreach (KeyValuePair<int, List<IPoolableUnityObject>> k in activePool)
        {
           
            for (int i = 0; i < k.Value.Count; i ++)
            {
              var team = k.Value[i];
                
                if(team.GameObject!=null)
                    team.GameObject.SetActive(false);
                
                team.OnDespawned();
                inactivePool[k.Key].Add(team);

              
            }
            k.Value.Clear();
        }
        
    }

    /// <summary>
    /// manually destroy pools at zone change etc. floor level objects are sceneBound and local, thus should be destoyed before local scene is destroyed 
    /// </summary>
    public static void DestroyScenePoolObjects()
    {

        // Unlike DespawnAll, entries are not null-checked, so destroyed elements would throw here.
        foreach (KeyValuePair<int, List<IPoolableUnityObject>> k in activePoolSceneBound)
        {
            for (int i = 0; i < k.Value.Count; i++)
            {
                MonoBehaviour.Destroy(k.Value[i].GameObject);
            }
        }

        foreach (KeyValuePair<int, List<IPoolableUnityObject>> k in inactivePoolSceneBound)
        {
            for (int i = 0; i < k.Value.Count; i++)
            {
                MonoBehaviour.Destroy(k.Value[i].GameObject);
            }
        }
        activePoolSceneBound.Clear();
        inactivePoolSceneBound.Clear();
    }


    /// <summary>
    /// Spawns a poolable object. 
    /// </summary>
    /// <typeparam name="T">Must have IPoolableUnityObject on it for the OnSpawned and OnDespawned function</typeparam>
    /// <param name="prefab"></param>
    /// <param name="prewarm">If true, don't call OnSpawned upon respawn.</param>
    /// <param name="dontDestroyOnLoad">If true, object will persist when another scene is loaded.</param>
    /// <returns></returns>
    public static T Spawn<T>(T prefab, bool sceneBound = true,  bool prewarm = false, bool dontDestroyOnLoad = true) where T : MonoBehaviour, IPoolableUnityObject
    {

        T found = null;
       
        // Get ID from prefab to find which pool to pull from.
        int id = prefab.GetInstanceID();
        // Prewarm path: checks whether the inactive pool matching sceneBound has entries before
        // reusing from it.
        if (prewarm == true)
        {
            //Checks the the boolean which determines if the requested object is bound to the scene or not. 
            if (sceneBound ? inactivePoolSceneBound.ContainsKey(id) : inactivePool.ContainsKey(id))
            {
                if ((sceneBound ? inactivePoolSceneBound[id] : inactivePool[id]).Count > 0)
                {
                    if (sceneBound == false)
                    {                        
                        found = (T)inactivePool[id][0];
                        inactivePool[id].RemoveAt(0);
                    }
                    else
                    {                       
                        found = (T)inactivePoolSceneBound[id][0];
                        inactivePoolSceneBound[id].RemoveAt(0);
                    }

                }
                
                else
                {
                    // New instances created here are not deactivated; the caller decides their
                    // state.
                    found = MonoBehaviour.Instantiate(prefab);
                }
            }
            else
            {
                found = MonoBehaviour.Instantiate(prefab);
            }

            found.PrefabID = id;
            found.SceneBound = sceneBound;

            //Adds the object to the active object pool.
            if (activePool.ContainsKey(id)== false && sceneBound==false)
            {
                activePool.Add(id, new List<IPoolableUnityObject>());
                inactivePool.Add(id, new List<IPoolableUnityObject>());
            }
            else
            {
                if (activePoolSceneBound.ContainsKey(id) == false && sceneBound == true)
                {
                    activePoolSceneBound.Add(id, new List<IPoolableUnityObject>());
                    inactivePoolSceneBound.Add(id, new List<IPoolableUnityObject>());
                }
            }
            if (sceneBound == false)
            {
                activePool[id].Add(found);
            }
            else
            {  
                activePoolSceneBound[id].Add(found);
            }


        }
        else
        {
            //Checks if an object already exist in the object pool and is disabled
            if (inactivePool.ContainsKey(id) && inactivePool[id].Count > 0)
            {
                // Reuse takes the oldest inactive entry; if the cast fails, null is removed and
                // added to the active list.
                found = inactivePool[id][0] as T;
                if (found != null)
                {
                    found.gameObject.SetActive(true);
                }
                inactivePool[id].Remove(found);
                activePool[id].Add(found);
            }
            else
            {
                if (inactivePoolSceneBound.ContainsKey(id) && inactivePoolSceneBound[id].Count > 0)
                {
                    found = (T)inactivePoolSceneBound[id][0];
                    found.gameObject.SetActive(true);
                    inactivePoolSceneBound[id].Remove(found);
                    // A scene-bound reuse goes back to the scene-bound active list regardless of
                    // the sceneBound argument.
                    activePoolSceneBound[id].Add(found);
                }

                else
                {
                    // Instantiate if cannot find an object to respawn.
                    found = MonoBehaviour.Instantiate(prefab);
                    found.PrefabID = id;
                    found.SceneBound = sceneBound;

                    if (activePool.ContainsKey(id) == false && sceneBound == false)
                    {
                        activePool.Add(id, new List<IPoolableUnityObject>());
                        inactivePool.Add(id, new List<IPoolableUnityObject>());
                    }
                    else
                    {
                        if (activePoolSceneBound.ContainsKey(id) == false && sceneBound == true)
                        {
                            activePoolSceneBound.Add(id, new List<IPoolableUnityObject>());
                            inactivePoolSceneBound.Add(id, new List<IPoolableUnityObject>());
                        }
                    }
                    if (sceneBound == false)
                    {
                        activePool[id].Add(found);
                    }
                    else
                    {
                        activePoolSceneBound[id].Add(found);
                    }
                }
            }
           

        }


        var myType = found.GetType();
        // Enemies get OnSpawned immediately; others wait until end of frame so the caller can
        // configure them first.
        if (prewarm == false&& myType!=typeof(Enemy))
        {
            UnitySingleton<GameManager>.Instance.StartCoroutine(DelayOnSpawned(found));
        }
        else if(prewarm == false && myType == typeof(Enemy))
        {
            found.OnSpawned();
        }

	    // Make this object *persist as part of the pool* when loading another scene.
        if (dontDestroyOnLoad == true && found != null)
            MonoBehaviour.DontDestroyOnLoad(found);       
        return found;
    }


    /// <summary>
    /// This function added for spells that have a special set of effects which should not call whenever the poolable objekt with the "IPoolableUnityObject"  is SPAWNED,but on a certain condition.(Spell dependency)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="prefab"></param>
    /// <param name="sceneBound"></param>
    /// <param name="respawned"></param>
    /// <returns></returns>
    public static T Spawn<T>(T prefab, bool sceneBound, out bool respawned) where T : MonoBehaviour, IPoolableUnityObject
    {

        // Same lookup as the non-prewarm path, and also reports whether an existing instance was
        // reused.
        T found = null;

        // Get ID from prefab to find which pool to pull from.
        int id = prefab.GetInstanceID();
        if (inactivePool.ContainsKey(id) && inactivePool[id].Count > 0)
        {
            found = inactivePool[id][0] as T;
            found.gameObject.SetActive(true);
            inactivePool[id].Remove(found);
            activePool[id].Add(found);
            respawned = true;
        }
        else
        {
            if (inactivePoolSceneBound.ContainsKey(id) && inactivePoolSceneBound[id].Count > 0)
            {
                found = (T)inactivePoolSceneBound[id][0];
                found.gameObject.SetActive(true);
                inactivePoolSceneBound[id].Remove(found);
                activePoolSceneBound[id].Add(found);
                respawned = true;
            }

            else
            {
                // Instantiate if cannot find an object to respawn.
                found = MonoBehaviour.Instantiate(prefab);
                respawned = false;
                found.PrefabID = id;
                found.SceneBound = sceneBound;

                if (activePool.ContainsKey(id) == false && sceneBound == false)
                {
                    activePool.Add(id, new List<IPoolableUnityObject>());
                    inactivePool.Add(id, new List<IPoolableUnityObject>());
                }
                else
                {
                    if (activePoolSceneBound.ContainsKey(id) == false && sceneBound == true)
                    {
                        activePoolSceneBound.Add(id, new List<IPoolableUnityObject>());
                        inactivePoolSceneBound.Add(id, new List<IPoolableUnityObject>());
                    }
                }
                if (sceneBound == false)
                {
                    activePool[id].Add(found);
                }
                else
                {
                    activePoolSceneBound[id].Add(found);
                }
            }
        }


        UnitySingleton<GameManager>.Instance.StartCoroutine(DelayOnSpawned(found));

        // Make this object *persist as part of the pool* when loading another scene.
        if(sceneBound==false)
        MonoBehaviour.DontDestroyOnLoad(found);
        return found;
    }
    /// <summary>
    /// Runs on the GameManager because a static class cannot start coroutines.
    /// </summary>
    private static IEnumerator DelayOnSpawned<T>(T item) where T : MonoBehaviour, IPoolableUnityObject
    {
        yield return new WaitForEndOfFrame();
        item.OnSpawned();
    }
    /// <summary>
    /// Despawns an instance.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="instance"></param>
    public static void Despawn<T>(T instance, bool prewarm= false) where T : IPoolableUnityObject
    {
        // An object with no pool is destroyed instead of pooled; a scene-bound one has none once
        // DespawnAll cleared its pool at a scene change, while it still updates to the frame's end.
        if((instance.SceneBound ? activePoolSceneBound : activePool).ContainsKey(instance.PrefabID)==false)
        {
            MonoBehaviour.Destroy(instance.GameObject);
        }
        else
        {
            instance.GameObject.SetActive(false);
            // With prewarm, OnDespawned is skipped, matching the prewarm spawn that skips
            // OnSpawned.
            if(prewarm==false)
            {instance.OnDespawned(); }
            if (instance.SceneBound == false)
            {
                activePool[instance.PrefabID].Remove(instance);
                inactivePool[instance.PrefabID].Add(instance);
            }
            else
            {
                activePoolSceneBound[instance.PrefabID].Remove(instance);
                inactivePoolSceneBound[instance.PrefabID].Add(instance);
            }
        }

    }
}
