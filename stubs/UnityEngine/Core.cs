// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and the
// object registry of the running scene. Components are plain C# objects; the player loop is in Loop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        static int s_NextId;
        internal string m_Name = "";
        internal bool m_Destroyed;
        readonly int m_Id = ++s_NextId;

        public string name
        {
            get { var c = this as Component; return c != null && c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name; }
            set { var c = this as Component; if (c != null && c.m_GameObject != null) c.m_GameObject.m_Name = value; else m_Name = value; }
        }

        public override int GetHashCode() { return m_Id; }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        // Instantiate: a deep copy of the GameObject tree with its components; references inside the tree point at the copies.
        public static Object Instantiate(Object original) { return World.Clone(original, null); }
        public static T Instantiate<T>(T original) where T : Object { return (T)World.Clone(original, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)World.Clone(original, null, position, rotation); }

        // Destroy happens at the end of the frame, as in Unity.
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) World.QueueDestroy(obj, Time.time + t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) World.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go != null) go.transform.root.gameObject.m_Keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return World.FindAll(type).FirstOrDefault(); }
        public static Object[] FindObjectsOfType(Type type) { return World.FindAll(type).ToArray(); }

        // MemberwiseClone is protected; the clone code in Scene reaches it through here.
        internal Object CloneRaw() { return (Object)MemberwiseClone(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal bool m_IsAsset;   // a loaded asset (prefab placeholder): not part of the scene
        internal bool m_Keep;      // DontDestroyOnLoad
        Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            m_Name = name;
            m_IsAsset = asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset) World.Register(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is taken, where Unity throws for a tag that the project does not define.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get { return m_Active && !m_Destroyed && (m_Transform.m_Parent == null ? !m_IsAsset : m_Transform.m_Parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            World.ActivationChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            // As a scene object that Unity deserializes: its inspector lists and arrays are empty, not null.
            for (var t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && f.GetValue(c) == null
                        && (f.FieldType.IsArray || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))))
                        f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
            m_Components.Add(c);
            var mb = c as MonoBehaviour;
            if (mb != null && activeInHierarchy)
            {
                mb.DoAwake();
                if (mb.enabled && !mb.m_Destroyed) mb.DoEnable();
            }
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return m_Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_Destroyed); }
        public Component[] GetComponents(Type type) { return m_Components.Where(c => type.IsInstanceOfType(c) && !c.m_Destroyed).ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            CollectInChildren(this, type, includeInactive, list);
            return list.ToArray();
        }
        static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents(type));
            foreach (var child in go.m_Transform.m_Children.ToArray()) CollectInChildren(child.gameObject, type, includeInactive, list);
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        // SendMessage / BroadcastMessage: the named method of every MonoBehaviour of the object, found by reflection.
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Message(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        bool Broadcast(string methodName, object value)
        {
            bool any = Message(methodName, value);
            foreach (var child in m_Transform.m_Children.ToArray()) any |= child.gameObject.Broadcast(methodName, value);
            return any;
        }
        internal bool Message(string methodName, object value)
        {
            if (!activeInHierarchy) return false;
            bool any = false;
            foreach (var mb in m_Components.OfType<MonoBehaviour>().ToArray())
                if (!mb.m_Destroyed && mb.CallMessage(methodName, value, true)) any = true;
            return any;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var root in World.Roots().Where(r => r.m_Name == parts[0] && r.activeInHierarchy))
                {
                    var t = root.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return World.Live().FirstOrDefault(g => g.m_Name == name && g.activeInHierarchy);
        }
        /// <summary>
        /// A tag that is not defined gives null here, where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return World.Live().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                var mb = this as MonoBehaviour;
                if (mb == null || m_GameObject == null || !m_GameObject.activeInHierarchy || !mb.m_Awoken) return;
                if (value) mb.DoEnable(); else mb.DoDisable();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_OnEnabled;


        internal void DoAwake()
        {
            if (m_Awoken) return;
            m_Awoken = true;
            CallMessage("Awake");
        }
        internal void DoEnable()
        {
            if (m_OnEnabled) return;
            m_OnEnabled = true;
            World.Behaviours.Add(this);
            CallMessage("OnEnable");
        }
        internal void DoDisable()
        {
            if (!m_OnEnabled) return;
            m_OnEnabled = false;
            World.Behaviours.Remove(this);
            CallMessage("OnDisable");
        }

        // Calls the named method of this script (any access, with no parameter or one); a method returning
        // IEnumerator is started as a coroutine. Exceptions are logged, as Unity does.
        internal bool CallMessage(string methodName, object value = null, bool sent = false)
        {
            var m = World.FindMethod(GetType(), methodName, value != null ? value.GetType() : null, sent);
            if (m == null) return false;
            try
            {
                var args = m.GetParameters().Length == 0 ? null : new[] { value };
                var result = m.Invoke(this, args);
                // Any message returning an IEnumerator runs as a coroutine here, Awake included,
                // which Unity does not run as one.
                if (result is IEnumerator) StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = World.FindMethod(GetType(), methodName, value == null ? null : value.GetType(), true);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try { routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            return Coroutine.Start(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) { Coroutine.Stop(this, c => c.m_MethodName == methodName); }
        public void StopAllCoroutines() { Coroutine.Stop(this, c => true); }

    }

    // The scene: every live GameObject in creation order, clone and destroy.
    internal static class World
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();   // enabled and active
        static readonly List<KeyValuePair<Object, float>> s_Pending = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        internal static void Register(GameObject go) { Objects.Add(go); }
        internal static IEnumerable<GameObject> Live() { return Objects.Where(g => !g.m_Destroyed).ToArray(); }
        internal static IEnumerable<GameObject> Roots() { return Live().Where(g => g.transform.m_Parent == null); }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var go in Live())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.m_Components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed) yield return c;
            }
        }

        // A method with no parameter, or (when allowArg) one taking the value.
        internal static MethodInfo FindMethod(Type type, string name, Type argType, bool allowArg)
        {
            var key = type.FullName + "." + name + "/" + (argType == null ? "" : argType.FullName) + allowArg;
            MethodInfo found;
            lock (s_Methods)
                if (s_Methods.TryGetValue(key, out found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0 || (allowArg && ps.Length == 1 && (argType == null ? !ps[0].ParameterType.IsValueType || ps[0].IsOptional : ps[0].ParameterType.IsAssignableFrom(argType))))
                    {
                        found = m;
                        if (ps.Length == (argType == null ? 0 : 1)) break;
                    }
                }
            lock (s_Methods) s_Methods[key] = found;
            return found;
        }

        // Awake/OnEnable when an object comes active in the hierarchy, OnDisable when it goes inactive.
        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) Activate(go); else Deactivate(go);
        }
        static void Activate(GameObject go)
        {
            foreach (var mb in go.m_Components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.m_Destroyed || !go.activeInHierarchy) continue;
                mb.DoAwake();
                if (mb.enabled && !mb.m_Destroyed && go.activeInHierarchy) mb.DoEnable();
            }
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_Active && go.activeInHierarchy) Activate(child.gameObject);
        }
        static void Deactivate(GameObject go)
        {
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_Active) Deactivate(child.gameObject);
            foreach (var mb in go.m_Components.OfType<MonoBehaviour>().ToArray())
            {
                mb.DoDisable();
                Coroutine.Stop(mb, c => true);
            }
        }

        internal static void QueueDestroy(Object obj, float at) { s_Pending.Add(new KeyValuePair<Object, float>(obj, at)); }
        internal static void RunPendingDestroys()
        {
            var due = s_Pending.Where(p => p.Value <= Time.time).ToArray();
            foreach (var p in due) s_Pending.Remove(p);
            foreach (var p in due) if (!p.Key.m_Destroyed) DestroyNow(p.Key);
        }
        internal static void DestroyNow(Object obj)
        {
            var go = obj as GameObject;
            if (go != null && go.transform.root.gameObject.m_IsAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (go != null)
            {
                var t = go.transform;
                if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
                t.m_Parent = null;
                DestroyTree(go);
                return;
            }
            var c = obj as Component;
            if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            if (c == null) { obj.m_Destroyed = true; return; }
            DestroyComponent(c);
            c.m_GameObject.m_Components.Remove(c);
        }
        static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.m_Children.ToArray()) DestroyTree(child.gameObject);
            foreach (var c in go.m_Components.ToArray()) DestroyComponent(c);
            go.m_Destroyed = true;
            Objects.Remove(go);
        }
        static void DestroyComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.DoDisable();
                Coroutine.Stop(mb, x => true);
                if (mb.m_Awoken) mb.CallMessage("OnDestroy");
            }
            c.m_Destroyed = true;
        }

        // Scene change: every root object not kept by DontDestroyOnLoad goes.
        internal static void Unload()
        {
            foreach (var go in Roots().Where(g => !g.m_Keep).ToArray()) DestroyNow(go);
        }

        internal static Object Clone(Object original, Transform parent, Vector3 position, Quaternion rotation)
        {
            var o = Clone(original, parent);
            var go = o as GameObject ?? ((Component)o).gameObject;
            go.transform.position = position;
            go.transform.rotation = rotation;
            return o;
        }
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays = false)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            // Any other Object, such as a Material, is a shallow copy that keeps its name, where
            // Unity appends (Clone) to the copy's name.
            if (srcGo == null) return original.CloneRaw();
            var map = new Dictionary<Object, Object>();
            var go = CopyTree(srcGo, map);
            go.m_Name = srcGo.m_Name + "(Clone)";
            go.m_Active = false;
            if (parent != null) go.transform.SetParent(parent, worldPositionStays);
            foreach (var pair in map)
                if (pair.Value is Component && !(pair.Value is Transform)) CopyFields(pair.Key, pair.Value, map);
            go.m_Active = srcGo.m_Active;
            if (go.activeInHierarchy) Activate(go);
            return map[original];
        }
        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.m_Name) { tag = src.tag, layer = src.layer };
            go.m_Active = src.m_Active;
            map[src] = go;
            var t = go.transform;
            t.m_LocalPosition = src.transform.m_LocalPosition;
            t.m_LocalRotation = src.transform.m_LocalRotation;
            t.m_LocalScale = src.transform.m_LocalScale;
            map[src.transform] = t;
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.m_Children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.m_Parent = t;
                t.m_Children.Add(cc.transform);
            }
            return go;
        }
        // Copies what Unity would serialize: public or [SerializeField] fields of the script classes.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            // Only fields that are public or marked [SerializeField] are copied. This stub's
            // built-in components keep their values in private fields (an AudioSource's clip, a
            // BoxCollider's size), so they come out of Instantiate with their defaults, where
            // Unity copies their settings.
            for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    object v;
                    if (CopyValue(f.GetValue(src), f.FieldType, map, out v)) f.SetValue(dst, v);
                }
            var b = src as Behaviour;
            if (b != null) ((Behaviour)dst).enabled = b.enabled;
        }
        static bool CopyValue(object v, Type type, Dictionary<Object, Object> map, out object result)
        {
            result = v;
            // A null field stays null in the copy, where Unity's serializer gives a field of a
            // [Serializable] class a new instance.
            if (v == null || v is string || type.IsValueType) return true;
            var o = v as Object;
            if (!ReferenceEquals(o, null)) { Object m; if (map.TryGetValue(o, out m)) result = m; return true; }
            if (typeof(Delegate).IsAssignableFrom(type)) return false;
            var arr = v as Array;
            if (arr != null)
            {
                var et = arr.GetType().GetElementType();
                var na = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++) { object e; CopyValue(arr.GetValue(i), et, map, out e); na.SetValue(e, i); }
                result = na;
                return true;
            }
            var vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = vt.GetGenericArguments()[0];
                var nl = (IList)Activator.CreateInstance(vt);
                foreach (var e in (IList)v) { object ne; CopyValue(e, et, map, out ne); nl.Add(ne); }
                result = nl;
                return true;
            }
            if (vt.Namespace != null && vt.Namespace.StartsWith("System")) return false;
            if (!vt.IsDefined(typeof(SerializableAttribute), false) || vt.GetConstructor(Type.EmptyTypes) == null) return false;
            var copy = Activator.CreateInstance(vt);
            CopyFields(v, copy, map);
            result = copy;
            return true;
        }
    }
}
