// Stand-in for the Unity engine (not rebuilt here): objects, game objects and components, with
// Unity's null semantics for destroyed objects and Instantiate copying a tree as its serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] string m_Name;
        [NonSerialized] internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return Host.Clone(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Host.Clone(original, position, rotation);
        }
        public static void Destroy(Object obj, float t = 0) { if (obj) Host.s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        public static T FindObjectOfType<T>() where T : Object
        {
            var all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var result = new List<T>();
            foreach (var go in Host.s_Objects.ToArray())
                if (go.activeInHierarchy)
                {
                    if (go is T g) result.Add(g);
                    foreach (var c in go.m_Components) if (c is T t && !c.m_Destroyed) result.Add(t);
                }
            return result.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Unity sends a new ScriptableObject Awake and OnEnable and leaves its name empty.
            // This stub sends no message and names it after the type.
            var o = (T)Activator.CreateInstance(typeof(T), true);
            o.name = typeof(T).Name;
            return o;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> m_Components = new List<Component>();
        [NonSerialized] internal bool m_Active = true;
        [NonSerialized] internal bool m_InScene;
        /// <summary>
        /// This stub accepts any string as a tag. Unity throws when a tag is set that is not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            Attach(new Transform());
            if (inScene) { m_InScene = true; Host.s_Objects.Add(this); }
        }

        internal void Attach(Component c) { c.m_GameObject = this; m_Components.Add(c); }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get { return m_Active && !m_Destroyed && (transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (m_InScene && was != activeInHierarchy) Host.ActivationChanged(this, !was);
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Components) if (c is T t && !c.m_Destroyed) return t;
            return default(T);
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components) if (c is T t && !c.m_Destroyed) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            if (activeInHierarchy) Collect(this, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list)
        {
            list.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_Active) Collect(child.gameObject, list);
        }
        public T GetComponentInParent<T>()
        {
            // This walk also checks parents that are inactive. Unity's GetComponentInParent
            // without arguments returns only components on active game objects.
            for (var t = transform; t != null; t = t.m_Parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { r.m_Type0, r.m_Type1 })
                    if (req != null && GetComponentOfType(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is Transform t) { ReplaceTransform(t); return t; }
            // As the engine's serializer does, a new component's event fields hold an event.
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null)
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            Attach(c);
            if (m_InScene) Host.ComponentAdded(c);
            return c;
        }
        internal Component GetComponentOfType(Type type)
        {
            foreach (var c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }
        void ReplaceTransform(Transform t)
        {
            var old = transform;
            t.m_GameObject = this;
            t.m_LocalPosition = old.m_LocalPosition; t.m_LocalRotation = old.m_LocalRotation; t.m_LocalScale = old.m_LocalScale;
            t.m_Parent = old.m_Parent; t.m_Children = old.m_Children;
            if (t.m_Parent != null) t.m_Parent.m_Children[t.m_Parent.m_Children.IndexOf(old)] = t;
            foreach (var child in t.m_Children) child.m_Parent = t;
            m_Components[0] = t;
        }

        public static GameObject Find(string name)
        {
            foreach (var go in Host.s_Objects) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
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
                if (this is MonoBehaviour mb && m_GameObject.m_InScene && m_GameObject.activeInHierarchy)
                {
                    if (value) Host.Enable(mb); else Host.Disable(mb);
                }
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject.activeInHierarchy; } }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_ResumeAt;
        internal int m_Frame;
        internal bool m_Done;

        internal void Advance()
        {
            while (!m_Done && m_Stack.Count > 0)
            {
                var top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Host.Report(e); m_Done = true; return; }
                if (!more) { m_Stack.Pop(); continue; }
                m_Wait = top.Current;
                if (m_Wait is IEnumerator nested) { m_Stack.Push(nested); continue; }
                m_Frame = Host.s_Frame;
                if (m_Wait is WaitForSeconds w) m_ResumeAt = Time.time + w.m_Seconds;
                return;
            }
            m_Done = true;
        }

        internal bool Ready()
        {
            if (m_Frame >= Host.s_Frame) return false;
            if (m_Wait is WaitForSeconds) return Time.time >= m_ResumeAt;
            if (m_Wait is Coroutine c) return c.m_Done;
            return true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken, m_Started, m_Live;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // This stub starts the routine even when the game object is inactive. Unity refuses to
            // start a coroutine on an inactive object and logs an error.
            var c = new Coroutine { m_Owner = this, m_Root = routine };
            c.m_Stack.Push(routine);
            Host.s_Coroutines.Add(c);
            c.Advance();
            return c;
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in Host.s_Coroutines) if (c.m_Owner == (object)this && c.m_Root == routine) c.m_Done = true;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_Done = true; }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.s_Invokes.Add(new Host.Invocation { m_Owner = this, m_Method = methodName, m_Time = Time.time + time, m_Rate = repeatRate });
        }

        public static void print(object message) { Debug.Log(message); }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
