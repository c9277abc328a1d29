// Stand-in for Unity: objects, game objects, components, transforms and behaviours, with the
// lifecycle messages (Awake, OnEnable, OnDisable) that Unity sends on activation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// No equality operator is defined, so a destroyed object still differs from null, unlike
    /// Unity, where a destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objName;

        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => id;
        internal Object CloneShallow() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, (Transform)null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Engine.CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            Engine.Activate(copy);
            return original is GameObject ? copy as T : (T)map[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            bool wasActive = source.activeSelf;
            source.active = false;
            T copy = Instantiate(original);
            source.active = wasActive;
            GameObject go = copy as GameObject ?? (copy as Component).gameObject;
            go.transform.position = position;
            go.transform.rotation = rotation;
            go.SetActive(wasActive);
            return copy;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.ScheduleDestroy(obj, t);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string can be set as a tag and compared, unlike Unity, which throws on setting a tag
        /// that is not defined and reports an error when CompareTag is given one.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>Host hook: a prefab belongs to no scene, gets no messages and survives loads.</summary>
        public bool isPrefab;
        internal bool active = true;
        internal bool destroyed;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type t in types)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform { get; internal set; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy =>
            active && !destroyed && (transform.parent == null ? !isPrefab : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.Activate(this);
            else if (was && !activeInHierarchy) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m)
            {
                Engine.behaviours.Add(m);
                if (activeInHierarchy && !Engine.building) Engine.Wake(m);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public bool CompareTag(string t) => tag == t;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);
    }

    public enum Space { World }

    public class Transform : Component
    {
        Vector3 lp;
        Quaternion lr = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Transform p;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 position { get => p == null ? lp : p.TransformPoint(lp); set => lp = p == null ? value : p.InverseTransformPoint(value); }
        public Quaternion rotation { get => p == null ? lr : p.rotation * lr; set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Transform parent { get => p; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        internal Vector3 TransformPoint(Vector3 v)
        {
            Vector3 local = lp + lr * new Vector3(localScale.x * v.x, localScale.y * v.y, localScale.z * v.z);
            return p == null ? local : p.TransformPoint(local);
        }

        internal Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 v = Quaternion.Inverse(lr) * ((p == null ? w : p.InverseTransformPoint(w)) - lp);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            p?.children.Remove(this);
            p = newParent;
            p?.children.Add(this);
            // Only position and rotation are kept here; Unity also adjusts the local scale so that
            // the world scale stays the same, which this stub does not do.
            if (worldPositionStays) { position = pos; rotation = rot; }
            if (!was && gameObject.activeInHierarchy) Engine.Activate(gameObject);
            else if (was && !gameObject.activeInHierarchy) Engine.Deactivate(gameObject);
        }

        public void Rotate(float x, float y, float z) => lr = lr * Quaternion.Euler(x, y, z);

        public void Rotate(Vector3 axis, float angle, Space relativeTo) => rotation = Quaternion.AngleAxis(angle, axis) * rotation;

        internal void ResetHierarchy() { p = null; children = new List<Transform>(); }
        internal void AttachClone(Transform parentClone) { p = parentClone; parentClone.children.Add(this); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour m && m.awoken && gameObject.activeInHierarchy)
                    Engine.Send(m, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }
}
