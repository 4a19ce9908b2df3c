// Stand-in for the engine (UnityEngine): the host-facing side that the engine itself would hide — frames, scene
// builders, assets, the persistent-data folder and the input device's state.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        // Destroys everything silently (no OnDisable/OnDestroy) and clears scenes, registries, time and input.
        public static void Reset()
        {
            Engine.Clear();
            SceneManager.Reset();
            Resources.registered.Clear();
            Time.Reset();
            Input.Reset();
            Application.Reset();
            Screen.Reset();
            EventSystems.EventSystem.Reset();
            hovered = null;
        }

        // The builder makes the scene's objects as the scene file would.
        public static void RegisterScene(string name, Action builder) => SceneManager.builders[name] = builder;

        public static void RegisterAsset(string path, Object asset) => Resources.registered.Add((path, asset));

        public static void SetPersistentDataPath(string path) => Application.SetPersistentDataPath(path);

        // Builds the first scene at once (single mode): Awake/OnEnable now, Start on the first frame.
        public static void LoadFirstScene(string name) => SceneManager.Load(name, LoadSceneMode.Single);

        public static void Step(float dt = 1f / 60f) => Engine.Frame(dt);

        public static void RunFor(float seconds, float dt = 1f / 60f)
        {
            for (int i = 0, n = (int)Math.Round(seconds / dt); i < n && !Application.quit; i++) Step(dt);
        }

        // A particle system's collision module with Send Collision Messages on: its particles reach solid colliders
        // within `reach` of it and hit them `rate` times a second.
        public static void SetParticleCollision(ParticleSystem system, float reach, float rate) { system.collisionReach = reach; system.collisionRate = rate; }

        public static void SetKey(KeyCode key, bool down) { if (down) Input.held.Add(key); else Input.held.Remove(key); }
        public static void SetMousePosition(Vector3 screen) => Input.mouse = screen;
        public static void SetMouseScroll(Vector2 delta) => Input.scroll = delta;

        public static bool QuitRequested => Application.quit;
    }
}
