// Stand-in for the Unity engine's player loop: the one scene world, the frame (fixed steps and
// physics, Update, coroutines and Invokes, LateUpdate, OnGUI, destroys and scene loads), messages
// sent by name, prefabs as assets, and Instantiate's copy of a tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> s_Objects = new List<GameObject>();
        internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static List<Invocation> s_Invokes = new List<Invocation>();
        internal static List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        internal static int s_Frame;
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        /// <summary>Exceptions thrown by the scripts' messages, logged and passed over as the engine does.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal class Invocation
        {
            internal MonoBehaviour m_Owner;
            internal string m_Method;
            internal float m_Time, m_Rate;
        }

        /// <summary>An empty world: no objects, time at zero, no input, assets or scenes.</summary>
        public static void Reset()
        {
            // Objects here are only flagged as destroyed, so none of their behaviours is sent
            // OnDisable or OnDestroy. Unloading a scene in Unity sends both.
            foreach (var go in s_Objects) MarkDestroyed(go);
            s_Objects.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_DestroyQueue.Clear();
            s_Frame = 0;
            Exceptions.Clear();
            Time.Reset(); Input.Reset(); Resources.s_Assets.Clear(); SceneManager.Reset(); PlayerPrefs.Reset();
            Physics.s_Pairs.Clear(); GUILayout.s_Next.Clear(); GUILayout.s_Current.Clear();
        }

        /// <summary>A game object that is an asset: not in the scene, sent no messages; Instantiate copies it in.</summary>
        public static GameObject Prefab(string name) { return new GameObject(name, false); }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += 0.02f) Step();
        }

        public static void Step(float seconds = 0.02f)
        {
            s_Frame++;
            Input.BeginFrame();
            Time.BeginFrame(seconds);
            RunStarts();
            Time.s_InFixed = true;
            while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-5)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                RunStarts();
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.s_InFixed = false;
            RunStarts();
            Broadcast("Update");
            foreach (var a in Object.FindObjectsOfType<Animator>())
                if (a.enabled) foreach (var b in a.GetComponents<MonoBehaviour>()) if (b.m_Started && b.isActiveAndEnabled) Send(b, "OnAnimatorMove");
            RunRoutines();
            RunStarts();
            Broadcast("LateUpdate");
            GUILayout.BeginPass();
            // OnGUI is sent once a frame here. Unity calls it several times a frame, once for each
            // GUI event, such as layout and repaint.
            Broadcast("OnGUI");
            GUILayout.s_Current.Clear();
            foreach (var d in s_DestroyQueue.ToArray())
                if (d.Value <= Time.time) { s_DestroyQueue.Remove(d); DestroyNow(d.Key); }
            SceneManager.LoadPending();
        }

        static void RunStarts()
        {
            foreach (var b in s_Behaviours.ToArray())
                if (!b.m_Started && b.m_Live && !b.m_Destroyed) { b.m_Started = true; Send(b, "Start"); }
        }

        static void Broadcast(string message)
        {
            foreach (var b in s_Behaviours.ToArray())
                if (b.m_Started && b.m_Live && !b.m_Destroyed) Send(b, message);
        }

        static void RunRoutines()
        {
            foreach (var c in s_Coroutines.ToArray())
                if (!c.m_Done && c.Ready()) c.Advance();
            s_Coroutines.RemoveAll(c => c.m_Done);
            foreach (var i in s_Invokes.ToArray())
            {
                if (i.m_Time > Time.time || !s_Invokes.Contains(i)) continue;
                if (i.m_Rate < 0) s_Invokes.Remove(i); else i.m_Time += i.m_Rate;
                Send(i.m_Owner, i.m_Method);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            if (s_Methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return s_Methods[key] = found;
        }

        internal static void Send(MonoBehaviour b, string message, object arg = null)
        {
            var m = FindMethod(b.GetType(), message);
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Console.Error.WriteLine(e);
        }

        // Sends a message to every behaviour on the object, enabled or not, as the engine does for physics events.
        internal static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (var b in go.GetComponents<MonoBehaviour>()) Send(b, message, arg);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour b)) return;
            s_Behaviours.Add(b);
            if (c.gameObject.activeInHierarchy) Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.m_Awoken) { b.m_Awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) Enable(b);
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (b.m_Live) return;
            b.m_Live = true;
            Send(b, "OnEnable");
        }

        internal static void Disable(MonoBehaviour b)
        {
            if (!b.m_Live) return;
            b.m_Live = false;
            Send(b, "OnDisable");
        }

        internal static void StopRoutines(MonoBehaviour b)
        {
            foreach (var c in s_Coroutines) if (c.m_Owner == (object)b) c.m_Done = true;
            s_Invokes.RemoveAll(i => i.m_Owner == (object)b);
        }

        // The object and those below it that follow it have turned active or inactive in the hierarchy.
        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour b && !b.m_Destroyed)
                {
                    if (active) Wake(b);
                    else { Disable(b); StopRoutines(b); }
                }
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_Active) ActivationChanged(child.gameObject, active);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.m_Components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                go.m_Destroyed = go.transform.m_Destroyed = true;
                s_Objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b)
                {
                    Disable(b);
                    if (b.m_Awoken) Send(b, "OnDestroy");
                    StopRoutines(b);
                    s_Behaviours.Remove(b);
                }
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (var c in go.m_Components) c.m_Destroyed = true;
        }

        // Instantiate: copies the tree under the original, as the engine's serializer does.
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source, null, map);
            foreach (var pair in map)
                if (pair.Key is Component c) CopyFields(c, pair.Value, map);
            var root = copy.transform;
            root.position = position ?? source.transform.position;
            root.rotation = rotation ?? source.transform.rotation;
            copy.name = source.name + "(Clone)";
            Register(copy);
            if (copy.activeInHierarchy) ActivationChanged(copy, true);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false) { tag = source.tag, layer = source.layer, m_Active = source.m_Active };
            map[source] = go;
            foreach (var c in source.m_Components)
            {
                if (c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (copy is Transform t) { go.m_Components.Clear(); go.Attach(t); t.m_Parent = parent; if (parent != null) parent.m_Children.Add(t); }
                else go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.m_Children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void Register(GameObject go)
        {
            go.m_InScene = true;
            s_Objects.Add(go);
            foreach (var c in go.m_Components) if (c is MonoBehaviour b) s_Behaviours.Add(b);
            foreach (var child in go.transform.m_Children) Register(child.gameObject);
        }

        static readonly object Skip = new object();

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (var t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    var value = CopyValue(f.GetValue(source), f.FieldType, map);
                    if (value != Skip) f.SetValue(target, value);
                }
            }
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            // Every event field in the clone gets a new, empty event. Unity's Instantiate copies
            // the event's serialized persistent listeners into the clone.
            if (typeof(UnityEventBase).IsAssignableFrom(type)) return Activator.CreateInstance(type);
            if (value == null || value is string || type.IsValueType) return value;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), type.GetElementType(), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var item = type.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var v in (IList)value) copy.Add(CopyValue(v, item, map));
                return copy;
            }
            if (type.IsSerializable && !typeof(IEnumerable).IsAssignableFrom(type))
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return Skip;
        }
    }
}
