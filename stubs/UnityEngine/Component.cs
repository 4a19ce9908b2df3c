// Stand-in for the engine (UnityEngine): Component, Behaviour and MonoBehaviour (enabled, coroutines, print).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?._transform;
        /// <summary>
        /// Read-only in this stub; Unity's Component.tag can also be set, which changes the game
        /// object's tag.
        /// </summary>
        public string tag => go.tag;
        public bool CompareTag(string tag) => go.CompareTag(tag);

        public T GetComponent<T>() => go.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => InChildren<T>(go, false);
        public T GetComponentInChildren<T>(bool includeInactive) => InChildren<T>(go, includeInactive);
        static T InChildren<T>(GameObject g, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy) return default;
            if (g.GetComponent<T>() is T own) return own;
            foreach (var ch in g._transform._children) if (InChildren<T>(ch.go, includeInactive) is T found) return found;
            return default;
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; !ReferenceEquals(t, null); t = t._parent)
                if (t.go.activeInHierarchy && t.go.GetComponent<T>() is T found) return found;
            return default;
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && Engine.Live(go) && go.activeInHierarchy)
                {
                    if (value) Engine.TurnOn(mb); else Engine.TurnOff(mb, false);
                }
            }
        }
        public bool isActiveAndEnabled => _enabled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, isOn;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            Engine.Run(c);
            return c;
        }

        public static void print(object message) => Debug.Log(message);
    }
}
