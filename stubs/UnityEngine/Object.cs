// A stand-in for Unity: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform), Instantiate and Destroy, messages and coroutines. EngineHost (Host.cs) runs it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.Clone(original, null, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)EngineHost.Clone(original, null, null, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)EngineHost.Clone(original, position, rotation, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)EngineHost.Clone(original, position, rotation, parent); }

        /// <summary>Destroyed at the end of this frame.</summary>
        public static void Destroy(Object obj) { EngineHost.QueueDestroy(obj, 0f); }
        /// <summary>Destroyed after t seconds of scaled time.</summary>
        public static void Destroy(Object obj, float t) { EngineHost.QueueDestroy(obj, t); }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool isAsset, isLive;
        bool active = true;

        /// <summary>
        /// Any string is accepted here as a plain field, while Unity throws when a tag that is not
        /// defined in the project's tag list is assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform());
            components[0].gameObject = this;
            EngineHost.Created(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { Transform p = transform.parent; return active && (p == null || p.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (was != now) EngineHost.ActiveChanged(this, now);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            EngineHost.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return default(T);
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }
        /// <summary>
        /// Inactive objects along the way up are searched too, whereas Unity's GetComponentInParent
        /// without includeInactive returns only components found on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && EngineHost.Invoke(mb, methodName, value, true)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        /// <summary>
        /// Only whole names are matched here, while Unity's GameObject.Find also treats a name
        /// containing '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineHost.LiveObjects()) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
        /// <summary>
        /// A tag that is not defined simply finds nothing in this stub and in
        /// FindGameObjectsWithTag below, whereas Unity throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineHost.LiveObjects()) if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in EngineHost.LiveObjects()) if (go.tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public void SendMessage(string methodName) { owner.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                EngineHost.EnabledChanged(this);
            }
        }
    }

    /// <summary>A running coroutine.</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waiting;
        internal double resumeAt;
        internal int startedFrame;
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { EngineHost.StopCoroutines(this, routine); }
        public void StopAllCoroutines() { EngineHost.StopCoroutines(this, null); }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }
        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 local) { return position + rotation * Vector3.Scale(lossyScale, local); }
        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 s = lossyScale;
            Vector3 v = Quaternion.Inverse(rotation) * (world - position);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        /// <summary>Setting the parent keeps the world position and rotation, as in Unity.</summary>
        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
                if (newParent.gameObject.isAsset) EngineHost.MarkAsset(gameObject);
            }
            // Only world position and rotation are restored, and localScale is kept as it was;
            // Unity's SetParent with worldPositionStays also changes localScale to keep the world
            // scale.
            if (worldPositionStays) { position = pos; rotation = rot; }
            bool nowActive = gameObject.activeInHierarchy;
            if (wasActive != nowActive) EngineHost.ActiveChanged(gameObject, nowActive);
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform is left unchanged in this stub, while Unity reorders root objects
            // within their scene.
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Math.Min(index, parentTransform.children.Count), this);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Only direct children are searched, by exact name; Unity's Transform.Find also accepts a
        /// path through several levels, separated by '/'.
        /// </summary>
        public Transform Find(string childName)
        {
            foreach (Transform child in children) if (child.name == childName) return child;
            return null;
        }

        /// <summary>Moves in this transform's own space: rotated, not scaled.</summary>
        public void Translate(Vector3 translation) { position += rotation * translation; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        public void Rotate(Vector3 eulers) { localRot = localRot * Quaternion.Euler(eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
    }

    public static class Debug
    {
        /// <summary>Host: every error logged, in order.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>
        /// The body is empty, so nothing is printed or recorded, whereas Unity writes the message
        /// to its console and log.
        /// </summary>
        public static void Log(object message) { }
        public static void LogError(object message) { Errors.Add(message?.ToString()); Console.Error.WriteLine("Error: " + message); }
    }
}
