// Stand-in for the engine (UnityEngine.SceneManagement): scenes built by the host's builders, loaded single or
// additive on the next frame, unloaded, the active scene and the scene events; AsyncOperation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Here isDone is an internal field that the queued unload sets; the engine's
        /// AsyncOperation exposes isDone, progress and a completed event publicly.
        /// </summary>
        internal bool isDone;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        internal readonly string name;
        internal bool isLoaded, building;
        internal SceneData(string name) { this.name = name; }
    }

    /// <summary>
    /// This stub's Scene has only name, IsValid and the equality operators; the engine's Scene also
    /// offers buildIndex, path, isLoaded and GetRootGameObjects.
    /// </summary>
    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }

        public string name => data?.name;
        public bool IsValid() => data != null && (data.isLoaded || data.building);

        public static bool operator ==(Scene a, Scene b) => ReferenceEquals(a.data, b.data);
        public static bool operator !=(Scene a, Scene b) => !(a == b);
    }

    public static class SceneManager
    {
        static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly List<Action> pending = new List<Action>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static SceneData active, keep;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static int sceneCount => loaded.Count;
        /// <summary>
        /// Before any scene is loaded, active is null, so this returns an invalid Scene whose name
        /// is null, whereas the engine always has an active scene at runtime.
        /// </summary>
        public static Scene GetActiveScene() => new Scene(active);
        public static Scene GetSceneAt(int index)
        {
            if (index < 0 || index >= loaded.Count) throw new ArgumentException("Index out of range");
            return new Scene(loaded[index]);
        }
        public static Scene GetSceneByName(string name) => new Scene(loaded.FirstOrDefault(s => s.name == name));

        public static bool SetActiveScene(Scene scene)
        {
            if (scene.data == null || !loaded.Contains(scene.data)) return false;
            if (!ReferenceEquals(active, scene.data)) ChangeActive(scene.data);
            return true;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => pending.Add(() => Load(sceneName, mode));

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (scene.data == null || !loaded.Contains(scene.data) || loaded.Count == 1) return null;
            var op = new AsyncOperation();
            pending.Add(() => { Unload(scene.data); op.isDone = true; });
            return op;
        }

        [Obsolete("Use SceneManager.UnloadSceneAsync.")]
        public static bool UnloadScene(string sceneName)
        {
            var s = loaded.FirstOrDefault(x => x.name == sceneName);
            if (s == null) return false;
            Unload(s);
            return true;
        }

        // ---- engine side
        internal static void RunPending()
        {
            var ops = pending.ToArray();
            pending.Clear();
            foreach (var op in ops) op();
        }

        internal static SceneData ActiveOrDefault()
        {
            if (active == null) { active = new SceneData("Untitled") { isLoaded = true }; loaded.Add(active); }
            return active;
        }

        internal static void Load(string name, LoadSceneMode mode)
        {
            if (!builders.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (mode == LoadSceneMode.Single)
                foreach (var old in loaded.ToArray()) Unload(old, true);
            var s = new SceneData(name) { building = true };
            loaded.Add(s);
            var outer = (Engine.building, Engine.built);
            Engine.building = s;
            Engine.built = new List<GameObject>();
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            var made = Engine.built;
            (Engine.building, Engine.built) = outer;
            s.building = false;
            s.isLoaded = true;
            if (active == null || mode == LoadSceneMode.Single) ChangeActive(s);
            Engine.AwakenBuilt(made);
            Raise(sceneLoaded, h => h(new Scene(s), mode));
        }

        static void Unload(SceneData s, bool keepActive = false)
        {
            if (!loaded.Contains(s)) return;
            foreach (var g in Engine.objects.Where(g => ReferenceEquals(g.sceneData, s) && ReferenceEquals(g._transform._parent, null)).ToArray())
                Engine.DestroyNow(g);
            loaded.Remove(s);
            s.isLoaded = false;
            if (ReferenceEquals(active, s))
            {
                if (keepActive || loaded.Count == 0) active = null;
                else ChangeActive(loaded[0]);
            }
            Raise(sceneUnloaded, h => h(new Scene(s)));
        }

        static void ChangeActive(SceneData s)
        {
            var old = active;
            active = s;
            Raise(activeSceneChanged, h => h(new Scene(old), new Scene(s)));
        }

        static void Raise<T>(T handlers, Action<T> call) where T : Delegate
        {
            if (handlers == null) return;
            foreach (T h in handlers.GetInvocationList())
            {
                try { call(h); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void KeepOnLoad(Object target)
        {
            var g = target is Component c ? c.gameObject : target as GameObject;
            if (!g || g.sceneData == null) return;
            if (!ReferenceEquals(g._transform._parent, null)) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            keep ??= new SceneData("DontDestroyOnLoad") { isLoaded = true };
            Transform.SetScene(g, keep);
        }

        internal static void Reset()
        {
            loaded.Clear(); pending.Clear(); builders.Clear();
            active = keep = null;
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
        }
    }
}
