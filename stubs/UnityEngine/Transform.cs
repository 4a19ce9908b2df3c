// Stand-in for the engine (UnityEngine): Transform (hierarchy, local and world position, rotation and scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 position
        {
            get => ReferenceEquals(_parent, null) ? lp : _parent.TransformPoint(lp);
            set => lp = ReferenceEquals(_parent, null) ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => ReferenceEquals(_parent, null) ? lr : _parent.rotation * lr;
            set => lr = ReferenceEquals(_parent, null) ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        /// <summary>
        /// Read-only here, while the engine's Transform.eulerAngles can also be set.
        /// </summary>
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 lossyScale => ReferenceEquals(_parent, null) ? ls : Vector3.Scale(_parent.lossyScale, ls);

        /// <summary>
        /// Private in this stub; the engine's Transform.TransformPoint and InverseTransformPoint
        /// are public.
        /// </summary>
        Vector3 TransformPoint(Vector3 p)
        {
            var v = lp + lr * Vector3.Scale(ls, p);
            return ReferenceEquals(_parent, null) ? v : _parent.TransformPoint(v);
        }
        Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = ReferenceEquals(_parent, null) ? p : _parent.InverseTransformPoint(p);
            v = Quaternion.Inverse(lr) * (v - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);

        public Transform parent => _parent;
        public Transform root { get { var t = this; while (!ReferenceEquals(t._parent, null)) t = t._parent; return t; } }
        public int childCount => _children.Count;
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, unlike the
        /// engine, which throws a UnityException for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index) => _children[index];
        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var c in t._children) if (c.go.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetAsFirstSibling()
        {
            // On a root this does nothing, whereas the engine moves the root to the front of its
            // scene's root objects.
            if (ReferenceEquals(_parent, null)) return;
            _parent._children.Remove(this);
            _parent._children.Insert(0, this);
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            for (var t = p; !ReferenceEquals(t, null); t = t._parent)
                if (ReferenceEquals(t, this)) { Debug.LogError("Can't parent a transform under itself or its children."); return; }
            bool was = go.activeInHierarchy;
            Attach(p, worldPositionStays);
            Engine.ActiveChanged(go, was);
        }

        // Re-parents without the OnEnable/OnDisable that a change of activeInHierarchy brings (the caller sends them).
        internal void Attach(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position, wsc = lossyScale;
            Quaternion wr = rotation;
            _parent?._children.Remove(this);
            _parent = p;
            if (!ReferenceEquals(p, null))
            {
                p._children.Add(this);
                if (!ReferenceEquals(go.sceneData, p.go.sceneData)) SetScene(go, p.go.sceneData);
            }
            if (!worldPositionStays) return;
            position = wp;
            rotation = wr;
            if (!ReferenceEquals(p, null)) { var s = p.lossyScale; ls = new Vector3(Div(wsc.x, s.x), Div(wsc.y, s.y), Div(wsc.z, s.z)); }
            else ls = wsc;
        }

        internal static void SetScene(GameObject g, SceneManagement.SceneData s)
        {
            g.sceneData = s;
            foreach (var c in g._transform._children) SetScene(c.go, s);
        }

        // AddComponent<RectTransform>() on an object with a plain Transform: the new one takes its place.
        internal void ReplaceWith(Transform n)
        {
            n.go = go; n.lp = lp; n.lr = lr; n.ls = ls;
            n._parent = _parent;
            n._children = _children;
            if (!ReferenceEquals(_parent, null)) _parent._children[_parent._children.IndexOf(this)] = n;
            foreach (var c in _children) c._parent = n;
            go.components[go.components.IndexOf(this)] = n;
            go._transform = n;
            _children = new List<Transform>();
            destroyed = true;
        }
    }
}
