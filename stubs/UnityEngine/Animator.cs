// Stand-in for the engine (UnityEngine): Animator and its controller and clips. The animator keeps its parameters and
// the state last played per layer, whose normalizedTime advances each frame by deltaTime * speed / clip length.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        // Read-only in the engine (it comes from the keyframes); the host sets it when it builds a placeholder clip.
        public float length { get; set; } = 1f;
    }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
        public int nameHash => Animator.StringToHash(name);
    }

    public class RuntimeAnimatorController : Object
    {
        // What the controller asset holds: its clips (a state plays the clip of its name), its parameters and the
        // state it starts in (the first clip's, unless the host names another).
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
        public AnimatorControllerParameter[] parameters { get; set; } = new AnimatorControllerParameter[0];
        public string defaultState { get; set; }
        internal string DefaultState => defaultState ?? (animationClips.Length > 0 && animationClips[0] ? animationClips[0].name : null);
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public float speed { get; internal set; }
        public bool loop => false;
        public int shortNameHash => Animator.StringToHash(name ?? "");
        public int nameHash => fullPathHash;
        public int fullPathHash => Animator.StringToHash("Base Layer." + name);
        public bool IsName(string n) => name != null && (n == name || n == "Base Layer." + name);
    }

    public class Animator : Behaviour
    {
        sealed class State { public string name; public float time; }
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly Dictionary<int, State> layers = new Dictionary<int, State>();
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        RuntimeAnimatorController controller;
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set { controller = value; layers.Clear(); values.Clear(); }
        }
        public AnimatorControllerParameter[] parameters => controller ? controller.parameters : new AnimatorControllerParameter[0];

        public static int StringToHash(string s)
        {
            uint crc = 0xFFFFFFFF;
            foreach (char ch in s) { crc ^= (byte)ch; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1; }
            int h = (int)~crc;
            names[h] = s;
            return h;
        }

        public void SetFloat(string name, float v) => values[name] = v;
        public float GetFloat(string name) => values.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void SetInteger(string name, int v) => values[name] = v;
        public int GetInteger(string name) => values.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void SetBool(string name, bool v) => values[name] = v;
        public bool GetBool(string name) => values.TryGetValue(name, out var v) && v is bool b && b;
        public void SetTrigger(string name) => values[name] = true;
        public void ResetTrigger(string name) => values[name] = false;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            State s = Current(layer < 0 ? 0 : layer);
            if (s.name == stateName && float.IsNegativeInfinity(normalizedTime)) return;
            s.name = stateName;
            s.time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) =>
            Play(names.TryGetValue(stateNameHash, out var n) ? n : stateNameHash.ToString(), layer, normalizedTime);
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) =>
            Play(stateName, layer, normalizedTimeOffset);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            State s = Current(layerIndex);
            return new AnimatorStateInfo { name = s.name, normalizedTime = s.time, length = Length(s.name), speed = speed };
        }

        State Current(int layer)
        {
            if (!layers.TryGetValue(layer, out var s)) layers[layer] = s = new State { name = layer == 0 && controller ? controller.DefaultState : null };
            return s;
        }

        float Length(string state)
        {
            var clip = controller ? controller.animationClips.FirstOrDefault(c => c && c.name == state) : null;
            return clip && clip.length > 0f ? clip.length : 1f;
        }

        // Host-facing: the frame loop calls this once per frame with the scaled delta time.
        public static void UpdateAll(float deltaTime)
        {
            foreach (var a in Object.FindObjectsOfType<Animator>())
            {
                if (a == null || !a.enabled || !a.gameObject.activeInHierarchy) continue;
                a.Current(0);
                foreach (var s in a.layers.Values)
                    if (s.name != null) s.time += deltaTime * a.speed / a.Length(s.name);
            }
        }
    }
}
