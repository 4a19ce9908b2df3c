// Stand-in for the engine (UnityEngine): GameObject (components, activation, tags, layers, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal Transform _transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool _activeSelf = true;
        internal SceneManagement.SceneData sceneData;
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            MakeTransform(components?.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform));
            sceneData = Engine.NewObjectScene();
            Engine.Register(this);
            foreach (var t in components ?? Type.EmptyTypes)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        // A copy made by Instantiate: not registered yet, no components but its transform.
        internal GameObject(GameObject src, Type transformType)
        {
            name = src.name;
            tag = src.tag;
            layer = src.layer;
            _activeSelf = src._activeSelf;
            MakeTransform(transformType);
        }

        void MakeTransform(Type t)
        {
            _transform = (Transform)Create(t);
            _transform.go = this;
            components.Add(_transform);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (ReferenceEquals(_transform._parent, null) || _transform._parent.go.activeInHierarchy);
        /// <summary>
        /// Any string is accepted in this stub; Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(_transform)) return null;
                _transform.ReplaceWith((Transform)Create(type));
                return _transform;
            }
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && Has(type))
            {
                Debug.LogWarning("Can't add component '" + type.Name + "' to " + name + " because such a component is already added to the game object!");
                return null;
            }
            foreach (var req in type.GetCustomAttributes<RequireComponent>(true))
                foreach (var r in req.types)
                    if (!r.IsAbstract && !Has(r)) AddComponent(r);
            var c = (Component)Fill(Create(type));
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb && Engine.Live(this) && activeInHierarchy) Engine.TurnOn(mb);
            return c;
        }

        bool Has(Type type) => components.Any(type.IsInstanceOfType);
        public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default; }
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) found |= Engine.Send(mb, methodName, value, true);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal static GameObject[] LiveActive() => Engine.objects.Where(g => !g.destroyed && Engine.Live(g) && g.activeInHierarchy).ToArray();

        public static GameObject Find(string name) => FindAll(name).FirstOrDefault();

        // Every active object the name or path matches, in the order they were made.
        internal static IEnumerable<GameObject> FindAll(string name)
        {
            var parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
            bool rooted = name.StartsWith("/");
            foreach (var g in LiveActive())
            {
                var t = g._transform;
                int i = parts.Length - 1;
                while (i >= 0 && !ReferenceEquals(t, null) && t.go.name == parts[i]) { t = t._parent; i--; }
                if (i < 0 && (!rooted || ReferenceEquals(t, null))) yield return g;
            }
        }
        /// <summary>
        /// An undefined tag gives null here, and an empty array in FindGameObjectsWithTag; Unity
        /// throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => LiveActive().FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => LiveActive().Where(g => g.tag == tag).ToArray();
    }
}
