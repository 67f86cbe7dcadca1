// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// messages by name, cloning, destroying, and the attributes and enums the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string ownName;

        public virtual string name { get => ownName; set => ownName = value; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static Object Instantiate(Object original) => Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t) { if (obj) Engine.destroys.Add((obj, Time.time + t)); }

        /// <summary>
        /// Here the root of the given object's hierarchy is kept, however deep the object sits;
        /// Unity only honours DontDestroyOnLoad for root objects and warns for others.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            go.transform.root.gameObject.persistent = true;
        }

        // Clones the GameObject with its children and components; references into the cloned
        // hierarchy are pointed at the clones.
        static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            // Any Object that is neither a GameObject nor a Component fails this cast, whereas
            // Unity's Instantiate also clones other objects such as ScriptableObject assets.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            copy.Activate();
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1))
                map[c] = copy.Attach(c.GetType());
            foreach (Transform child in source.transform)
            {
                Transform childCopy = CloneTree(child.gameObject, map).transform;
                childCopy.SetParentLocal(copy.transform, child);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Values that are not Objects are assigned as they are, so a cloned component
                    // shares reference-type fields such as lists with its source; Unity copies
                    // serialized fields through serialization, which gives the clone its own lists
                    // and nested objects.
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Object).Assembly;
                    if (!serialized || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    object value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                    else if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                    {
                        Array remapped = (Array)array.Clone();
                        for (int i = 0; i < array.Length; i++)
                            if (array.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) remapped.SetValue(m, i);
                        value = remapped;
                    }
                    f.SetValue(to, value);
                }
        }

        internal virtual void DestroyNow() => destroyed = true;
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag { get => owner.tag; set => owner.tag = value; }
        public override string name { get => owner.name; set => owner.name = value; }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(string type) => owner.GetComponent(type);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => owner.SendMessage(methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => owner.SendMessage(methodName, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => owner.SendMessageUpwards(methodName, value, options);

        internal override void DestroyNow()
        {
            // This stub never sends OnDestroy, for components or for whole objects, whereas Unity
            // calls OnDestroy on behaviours that had awakened.
            if (this is MonoBehaviour mb && mb.awake && mb.enabled && owner.activeInHierarchy) mb.Invoke("OnDisable");
            owner.components.Remove(this);
            destroyed = true;
        }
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
                if (this is MonoBehaviour mb && mb.awake && owner.activeInHierarchy) mb.Invoke(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public sealed class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awake, started;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(this, routine, null);
        /// <summary>
        /// When no such method exists, Method returns null and this throws, whereas Unity logs an
        /// error saying the coroutine could not be started.
        /// </summary>
        public Coroutine StartCoroutine(string methodName) => Engine.Run(this, (IEnumerator)Method(GetType(), methodName, 0).Invoke(this, null), methodName);
        public Coroutine StartCoroutine(string methodName, object value) => Engine.Run(this, (IEnumerator)Method(GetType(), methodName, 1).Invoke(this, new[] { value }), methodName);
        public void StopCoroutine(string methodName) => Engine.Stop(this, methodName);

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // The method of that name with that many parameters, public or not, inherited too.
        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = found;
        }

        // Calls the named method if this behaviour has it; a method that returns IEnumerator is
        // started as a coroutine. Exceptions are logged, as the engine does.
        internal bool Invoke(string name, object value = null, bool hasValue = false)
        {
            MethodInfo m = hasValue ? Method(GetType(), name, 1) ?? Method(GetType(), name, 0) : Method(GetType(), name, 0) ?? Method(GetType(), name, 1);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value ?? DefaultOf(m.GetParameters()[0].ParameterType) };
            try
            {
                if (m.Invoke(this, args) is IEnumerator routine) StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Debug.LogError(e.InnerException ?? e);
            }
            return true;
        }

        static object DefaultOf(Type t) => t.IsValueType ? Activator.CreateInstance(t) : null;
    }

    public class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool persistent, prefab;
        bool selfActive = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Attach(typeof(Transform));
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf { get => selfActive; internal set => selfActive = value; }
        public bool activeInHierarchy => selfActive && !destroyed && (transform.parent ? transform.parent.gameObject.activeInHierarchy : !prefab);

        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // Existing components are matched by exact type name, so a subclass of the required
            // type does not count and a second component is added; Unity accepts a derived
            // component.
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(r.type.Name) == null) AddComponent(r.type);
            Component c = Attach(type);
            if (activeInHierarchy && c is MonoBehaviour mb) Wake(mb);
            return c;
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awake) { mb.awake = true; mb.Invoke("Awake"); }
            if (mb.enabled && mb.gameObject.activeInHierarchy) mb.Invoke("OnEnable");
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            List<MonoBehaviour> before = Behaviours(true);
            selfActive = value;
            if (value) Activate();
            else Disable(before);
        }

        static void Disable(List<MonoBehaviour> behaviours)
        {
            foreach (MonoBehaviour mb in behaviours) if (mb.awake && mb.enabled) mb.Invoke("OnDisable");
        }

        // Awake and OnEnable for the behaviours of this hierarchy that are now active.
        internal void Activate()
        {
            foreach (MonoBehaviour mb in Behaviours(true)) if (!mb.destroyed) Wake(mb);
        }

        List<MonoBehaviour> Behaviours(bool onlyActive)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            if (onlyActive && !activeInHierarchy) return list;
            list.AddRange(components.OfType<MonoBehaviour>());
            foreach (Transform child in transform) list.AddRange(child.gameObject.Behaviours(onlyActive));
            return list;
        }

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            for (Transform t = transform; t; t = t.parent) received |= t.gameObject.Deliver(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal bool Deliver(string methodName, object value)
        {
            bool received = false;
            if (!activeInHierarchy) return false;
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
                received |= mb.Invoke(methodName, value, value != null);
            return received;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        internal override void DestroyNow()
        {
            Disable(Behaviours(true));
            if (transform.parent) transform.parent.children.Remove(transform);
            MarkDestroyed();
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Transform child in transform) child.gameObject.MarkDestroyed();
            foreach (Component c in components) c.destroyed = true;
            Engine.objects.Remove(this);
        }
    }
}
