// Stand-in for the Unity engine: Object, GameObject and the component base classes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool gone;

        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object reads as null, as in Unity.
        internal virtual bool Gone => gone;

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.Gone;

        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        /// <summary>
        /// Equality here is by reference only, so a destroyed object never equals null, unlike
        /// Unity, whose Equals treats a destroyed object as null.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>
        /// Casts the original to GameObject, so passing a component throws here, unlike Unity,
        /// which clones the component's whole object and returns the copied component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
            => (T)(Object)Host.Clone((GameObject)(Object)original, null, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)(Object)Host.Clone((GameObject)(Object)original, null, position, rotation);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
            => (T)(Object)Host.Clone((GameObject)(Object)original, parent, null, null);

        /// <summary>
        /// A component passed in fails the cast and throws, unlike Unity, which removes just that
        /// component.
        /// </summary>
        public static void Destroy(Object obj) => Host.Destroy((GameObject)obj);

        public static void Destroy(Object obj, float t) => Host.Schedule(obj, t, () => Destroy(obj));

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).transform.root.gameObject.kept = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab, kept, active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Host.Attach(this, transform);
            Host.objects.Add(this);
        }

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool IsPrefab => transform.root.gameObject.prefab;

        public void SetActive(bool value)
        {
            active = value;
            Host.Awaken(this);
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Host.Attach(this, c);
            Host.Awaken(this);
            return c;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        // Active scene objects only, as in Unity.
        public static GameObject Find(string name) => Host.Find(o => o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Host.Find(o => o.tag == tag);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool Gone => gameObject.gone;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this calls no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        // Calls a method by name after the given scaled time, unless the object is destroyed first.
        public void Invoke(string methodName, float time) => Host.Schedule(this, time, () => Host.Send(this, methodName));

        // Runs the routine to its first yield now; "yield return null" resumes it the next frame.
        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }
}
