// Stand-in for the Unity engine (UnityEngine), written for this project: Object (with Unity's fake null),
// GameObject, Component, Behaviour, MonoBehaviour and Transform (the scene graph).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's scene objects. A GameObject adds itself to Engine.scene and keeps a list of
    /// components, with a Transform always attached first; Transforms hold the parent and child
    /// links. Destroyed objects compare equal to null. Instantiate, Destroy and SendMessage pass
    /// their work to Engine.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; } = "";

        public Object() { }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && IsNull(this));
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal virtual Object CloneAsset() => (Object)MemberwiseClone();

        public static Object Instantiate(Object original)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The thing you want to instantiate is null.");
            if (original is Component c) return Engine.CloneObject(c.gameObject, c);
            if (original is GameObject go) return Engine.CloneObject(go, null);
            Object copy = original.CloneAsset();
            copy.destroyed = false;
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static void Destroy(Object obj) => Engine.QueueDestroy(obj);

        public static void DontDestroyOnLoad(Object obj)
        {
            if (obj is Component c) c.gameObject.keep = true;
            else if (obj is GameObject go) go.keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, isAsset;
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }

        public GameObject()
        {
            name = "New Game Object";
            transform = (Transform)Attach(new Transform());
            Engine.scene.Add(this);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public Light light => GetComponent<Light>();
        public Animation animation => GetComponent<Animation>();

        public Component AddComponent(Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
            {
                Debug.LogError("AddComponent: cannot add a component of type " + (type == null ? "null" : type.FullName));
                return null;
            }
            Component.constructingFor = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { Engine.LogException(e); return null; }
            finally { Component.constructingFor = null; }
            Attach(c);
            // Only Awake is sent here. Unity, when an enabled MonoBehaviour is added to an active
            // GameObject, also calls OnEnable right after Awake; this stub never does.
            if (c is MonoBehaviour mb) { mb.awoken = true; Engine.Send(mb, "Awake"); }
            return c;
        }
        public Component AddComponent(string className)
        {
            Type t = Engine.FindType(className);
            if (t == null) { Debug.LogError("AddComponent: no script class named " + className); return null; }
            return AddComponent(t);
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            Type t = Engine.FindType(type);
            return t == null ? null : GetComponent(t);
        }
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in Engine.scene)
            {
                if (go.destroyed || go.name != first) continue;
                if (slash < 0) { if (name.StartsWith("/") && go.transform.parent != null) continue; return go; }
                if (go.transform.parent != null) continue;
                Transform t = go.transform.Find(path.Substring(slash + 1));
                if (t != null) return t.gameObject;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in Engine.scene) if (!go.destroyed && go.tag == tag) list.Add(go);
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        [ThreadStatic] internal static GameObject constructingFor;
        GameObject _gameObject;

        public Component() { _gameObject = constructingFor; }
        internal virtual void AfterClone() { }

        public GameObject gameObject { get => _gameObject; internal set => _gameObject = value; }
        public override string name { get => _gameObject != null ? _gameObject.name : base.name; set { if (_gameObject != null) _gameObject.name = value; else base.name = value; } }
        public Transform transform => _gameObject?.transform;
        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public Animation animation => GetComponent<Animation>();
        public Component GetComponent(Type type) => _gameObject?.GetComponent(type);
        public T GetComponent<T>() where T : Component => _gameObject?.GetComponent<T>();

        public void SendMessage(string methodName)
        {
            bool found = false;
            foreach (Component c in _gameObject.components.ToArray())
                if (!c.destroyed && Engine.Send(c, methodName)) found = true;
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                bool was = _enabled;
                _enabled = value;
                if (was && !value && this is MonoBehaviour mb && mb.awoken && !destroyed && gameObject != null && !gameObject.isAsset)
                    Engine.Send(mb, "OnDisable");
                else if (!was && value && this is MonoBehaviour mb2 && mb2.awoken && !destroyed && gameObject != null && !gameObject.isAsset)
                    Engine.Send(mb2, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal override void AfterClone() { awoken = false; started = false; }

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
    }

    public class Transform : Component
    {
        Vector3 _localPosition = Vector3.zero, _localScale = Vector3.one;
        Quaternion _localRotation = Quaternion.identity;
        Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Quaternion localRotation { get => _localRotation; set => _localRotation = value.Normalized(); }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 r = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
            return _parent == null ? r : _parent.TransformPoint(r);
        }
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent != null) p = _parent.InverseTransformPoint(p);
            return Vector3.Divide(Quaternion.Inverse(_localRotation) * (p - _localPosition), _localScale);
        }

        public Vector3 position
        {
            get => _parent == null ? _localPosition : _parent.TransformPoint(_localPosition);
            set => _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

        public Transform parent
        {
            get => _parent;
            set
            {
                if (value == _parent || value == this) return;
                for (Transform t = value; t != null; t = t._parent) if (t == this) return;
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                SetParentRaw(value);
                position = p;
                rotation = r;
                _localScale = _parent == null ? s : Vector3.Divide(s, _parent.lossyScale);
            }
        }
        internal void SetParentRaw(Transform p)
        {
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children) if (!c.destroyed && c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) => Find(name);

        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
        public void Rotate(float x, float y, float z) => localRotation = _localRotation * Quaternion.Euler(x, y, z);
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
    }
}
