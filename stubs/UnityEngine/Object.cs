// Stand-in for the engine (UnityEngine): Object (identity, destroyed-is-null, Destroy, Instantiate, Find) and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        /// <summary>
        /// IDs here count up from 1 for every object, including clones and created instances,
        /// whereas the engine gives objects made at runtime negative instance IDs.
        /// </summary>
        [NonSerialized] internal readonly int id = ++lastId;
        [NonSerialized] internal bool destroyed, dying;
        [NonSerialized] string _name = "";

        public string name
        {
            get => this is Component c && !ReferenceEquals(c.go, null) ? c.go.name : _name;
            set { if (this is Component c && !ReferenceEquals(c.go, null)) c.go.name = value; else _name = value ?? ""; }
        }

        public int GetInstanceID() => id;
        public override int GetHashCode() => id;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = !Alive(a), bn = !Alive(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0f) { if (Alive(obj)) Engine.QueueDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target) => SceneManagement.SceneManager.KeepOnLoad(target);

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, false, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, false, true, position, rotation);

        public static T FindObjectOfType<T>() where T : Object => (T)Find(typeof(T)).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Find(typeof(T)).Cast<T>().ToArray();

        static IEnumerable<Object> Find(Type type)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                return Engine.assets.Where(a => !a.destroyed && type.IsInstanceOfType(a)).ToArray();
            var live = GameObject.LiveActive();
            if (type == typeof(GameObject)) return live;
            return live.SelectMany(g => g.components.Where(c => !c.destroyed && type.IsInstanceOfType(c))).ToArray();
        }

        // ---- Instantiate: a deep copy of a GameObject hierarchy (or a ScriptableObject) with the engine's field rules.
        static Object Clone(Object original, Transform parent, bool worldStays = false, bool place = false, Vector3 pos = default, Quaternion rot = default)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Create(so.GetType());
                map[so] = copy;
                CopyFields(so, copy, map);
                copy.name = so.name + "(Clone)";
                ScriptableObject.Register(copy);
                return copy;
            }
            var src = original is Component comp ? comp.gameObject : (GameObject)original;
            var pairs = new List<(Component, Component)>();
            var made = new List<GameObject>();
            var root = CloneTree(src, null, map, pairs, made);
            foreach (var (a, b) in pairs) CopyFields(a, b, map);
            root.name = src.name + "(Clone)";
            var scene = !ReferenceEquals(parent, null) ? parent.go.sceneData : Engine.NewObjectScene();
            foreach (var g in made) { g.sceneData = scene; Engine.Register(g); }
            Transform rt = root._transform, st = src._transform;
            if (ReferenceEquals(parent, null)) { rt.lp = st.position; rt.lr = st.rotation; }
            else
            {
                rt.Attach(parent, false);
                if (worldStays) { rt.position = st.position; rt.rotation = st.rotation; }
            }
            if (place) { rt.position = pos; rt.rotation = rot; }
            Engine.Activate(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs, List<GameObject> made)
        {
            var g = new GameObject(src, src._transform.GetType());
            made.Add(g);
            map[src] = g;
            foreach (var c in src.components)
            {
                if (c.destroyed) continue;
                Component n = c is Transform ? g._transform : (Component)Create(c.GetType());
                if (!(c is Transform)) { n.go = g; g.components.Add(n); }
                map[c] = n;
                pairs.Add((c, n));
            }
            if (!ReferenceEquals(parent, null)) { g._transform._parent = parent; parent._children.Add(g._transform); }
            foreach (var child in src._transform._children.ToArray())
                if (!child.destroyed) CloneTree(child.go, g._transform, map, pairs, made);
            return g;
        }

        internal static object Create(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        // Fields copied by Instantiate: the engine's own types keep all their state (except [NonSerialized] and
        // delegates); the game's types keep what the engine serializes (public or [SerializeField], not
        // [NonSerialized] or readonly, of a serializable type); the rest keeps its constructor value.
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly engineAssembly = typeof(Object).Assembly;

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Component) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject)) continue;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (t.Assembly != engineAssembly && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType))) continue;
                    list.Add(f);
                }
            }
            return fieldCache[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return DeepCopied(t) || t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool DeepCopied(Type t) => !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System")
            && (t.IsDefined(typeof(SerializableAttribute), false) || (t.Namespace ?? "").StartsWith("UnityEngine"));

        // As a scene or asset file is read: serialized strings, lists, arrays and [Serializable] classes of the
        // game's types are never null (nested classes to the engine's depth limit).
        internal static object Fill(object o, int depth = 0)
        {
            if (o.GetType().Assembly == engineAssembly || depth > 7) return o;
            foreach (var f in Fields(o.GetType()))
            {
                if (f.GetValue(o) != null || f.FieldType.IsValueType || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (!t.IsAbstract && (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || DeepCopied(t))) f.SetValue(o, Fill(Create(t), depth + 1));
            }
            return o;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in Fields(src.GetType()))
            {
                var v = f.GetValue(src);
                var m = Map(v, map);
                if (ReferenceEquals(m, v) && v != null && !f.FieldType.IsValueType && !(v is Object) && !(v is string) && f.GetValue(dst) != null)
                    continue; // a shared helper object the copy already made for itself
                f.SetValue(dst, m);
            }
        }

        static object Map(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (map.TryGetValue(v, out var done)) return done;
            var t = v.GetType();
            if (v is Array a && t.GetArrayRank() == 1)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = n;
                for (int i = 0; i < a.Length; i++) n.SetValue(Map(a.GetValue(i), map), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                map[v] = n;
                foreach (var e in (IList)v) n.Add(Map(e, map));
                return n;
            }
            if (!DeepCopied(t)) return v;
            var copy = Create(t);
            map[v] = copy;
            CopyFields(v, copy, map);
            return copy;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Fill(Create(type));
            Register(so);
            return so;
        }
        internal static void Register(ScriptableObject so)
        {
            Engine.assets.Add(so);
            Engine.Send(so, "Awake");
            Engine.Send(so, "OnEnable");
        }
    }
}
