// Stand-in for the engine (UnityEngine): Animator and its controller and clips. The animator keeps its parameters and
// the state last played per layer, whose normalizedTime advances each frame by deltaTime * speed (the host's blank
// clips last one second).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object { }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        // What the controller asset holds: its clips (a state plays the clip of its name); it starts in the first clip's state.
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
        internal string DefaultState => animationClips.Length > 0 && animationClips[0] ? animationClips[0].name : null;
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime { get; internal set; }
        public bool IsName(string n) => name != null && (n == name || n == "Base Layer." + name);
    }

    public class Animator : Behaviour
    {
        sealed class State { public string name; public float time; }
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly Dictionary<int, State> layers = new Dictionary<int, State>();
        RuntimeAnimatorController controller;
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set { controller = value; layers.Clear(); values.Clear(); }
        }
        // The host's controllers declare no parameters.
        public AnimatorControllerParameter[] parameters => new AnimatorControllerParameter[0];

        public void SetFloat(string name, float v) => values[name] = v;
        public float GetFloat(string name) => values.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void SetInteger(string name, int v) => values[name] = v;
        public void SetBool(string name, bool v) => values[name] = v;
        public bool GetBool(string name) => values.TryGetValue(name, out var v) && v is bool b && b;
        public void SetTrigger(string name) => values[name] = true;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            State s = Current(layer < 0 ? 0 : layer);
            if (s.name == stateName && float.IsNegativeInfinity(normalizedTime)) return;
            s.name = stateName;
            s.time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            State s = Current(layerIndex);
            return new AnimatorStateInfo { name = s.name, normalizedTime = s.time };
        }

        State Current(int layer)
        {
            if (!layers.TryGetValue(layer, out var s)) layers[layer] = s = new State { name = layer == 0 && controller ? controller.DefaultState : null };
            return s;
        }

        // Host-facing: the frame loop calls this once per frame with the scaled delta time.
        public static void UpdateAll(float deltaTime)
        {
            foreach (var a in Object.FindObjectsOfType<Animator>())
            {
                if (a == null || !a.enabled || !a.gameObject.activeInHierarchy) continue;
                a.Current(0);
                foreach (var s in a.layers.Values)
                    if (s.name != null) s.time += deltaTime * a.speed;
            }
        }
    }
}
