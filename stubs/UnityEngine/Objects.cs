// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal bool destroyed;
        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in Unity.
        static bool Gone(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static Object Instantiate(Object original) => Instantiate(original, (Transform)null);

        public static Object Instantiate(Object original, Transform parent)
        {
            // Only a GameObject can be cloned; Unity also accepts a component and returns the
            // cloned component.
            var clone = Clone((GameObject)original, parent, "(Clone)");
            clone.AwakeAll();
            return clone;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var clone = Clone((GameObject)original, null, "(Clone)");
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.AwakeAll();
            return clone;
        }

        static GameObject Clone(GameObject original, Transform parent, string suffix)
        {
            var clone = new GameObject(original.name + suffix) { tag = original.tag };
            clone.SetActive(original.activeSelf);
            clone.components.Clear();
            foreach (var c in original.components)
            {
                // A shallow copy: reference fields such as a MeshRenderer's material are shared
                // with the original, where Unity copies serialized data and remaps references
                // inside the copied hierarchy.
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
                if (copy is Transform t) { clone.transform = t; t.children = new List<Transform>(); t.parentTransform = null; }
                if (copy is MonoBehaviour m) PlayerLoop.behaviours.Add(m);
            }
            clone.transform.Attach(parent);
            foreach (var child in original.transform.children) Clone(child.gameObject, clone.transform, "");
            return clone;
        }

        // Carried out at the end of the frame.
        public static void Destroy(Object o) { if (o is GameObject g) PlayerLoop.destroying.Add(g); }

        public static T[] FindObjectsOfType<T>() => GameObject.All().SelectMany(g => g.components.Cast<object>().Prepend(g)).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; internal set; }
        public string tag = "Untagged";
        bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            roots.Add(this);
        }

        public bool activeSelf => active;
        /// <summary>
        /// Only sets the flag; Unity also calls OnEnable or OnDisable on the object's scripts, and
        /// Awake on first activation.
        /// </summary>
        public void SetActive(bool value) => active = value;
        internal bool activeInHierarchy => !destroyed && active &&
            (transform.parent is null ? roots.Contains(this) : transform.parent.gameObject.activeInHierarchy);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m)
            {
                PlayerLoop.behaviours.Add(m);
                if (activeInHierarchy) PlayerLoop.Send(m, "Awake");
            }
            return c;
        }

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(t => t.gameObject.Tree()).Prepend(this);
        internal static IEnumerable<GameObject> All() => roots.ToArray().SelectMany(r => r.Tree()).Where(g => g.activeInHierarchy);

        internal void AwakeAll()
        {
            foreach (var m in Tree().SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray())
                if (m.gameObject.activeInHierarchy) PlayerLoop.Send(m, "Awake");
        }

        // A name with '/' is a path from a root object; only active objects are found.
        public static GameObject Find(string name)
        {
            if (!name.Contains('/')) return All().FirstOrDefault(g => g.name == name);
            IEnumerable<Transform> level = roots.Select(r => r.transform);
            GameObject found = null;
            foreach (var part in name.Split('/'))
            {
                var matches = level.Where(t => t.name == part && t.gameObject.activeInHierarchy).ToList();
                if (matches.Count == 0) return null;
                found = matches[0].gameObject;
                level = matches.SelectMany(t => t.children);
            }
            return found;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) => All().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it calls no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent => parentTransform;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        // Parents are taken to have unit scale.
        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : parent.rotation.Inverse * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : parent.rotation.Inverse * value;
        }

        public void SetParent(Transform newParent)
        {
            var (p, r) = (position, rotation);
            Attach(newParent);
            (position, rotation) = (p, r);
        }

        internal void Attach(Transform newParent)
        {
            if (parent is null) roots.Remove(gameObject); else parent.children.Remove(this);
            parentTransform = newParent;
            if (newParent is null) roots.Add(gameObject); else newParent.children.Add(this);
        }

        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
        public void Translate(Vector3 v) => position = position + rotation * v;
    }

    public class RectTransform : Transform { }
}
