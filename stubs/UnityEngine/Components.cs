// Stand-in for the Unity engine's built-in components and assets: camera, light, renderers and
// materials, text mesh, animation, animator, audio, the UI (canvas, button, text, image), events,
// the audio mixer and scene loading. Nothing is drawn or heard: they hold and report their state.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        /// <summary>
        /// The aspect here is read-only and always equals the screen's ratio, while Unity lets it
        /// be set.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>()) if (c.enabled && c.tag == "MainCamera") return c;
                return null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * p.z;
            return new Vector3(p.x / (halfHeight * aspect) / 2 + 0.5f, p.y / halfHeight / 2 + 0.5f, p.z);
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
        public Material() { }
        public Material(Material source) { name = source.name; mainTextureOffset = source.mainTextureOffset; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        bool m_OwnMaterial;
        // The renderer's own copy, made at first use.
        public Material material
        {
            get
            {
                if (!m_OwnMaterial && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); m_OwnMaterial = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; m_OwnMaterial = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Sprite : Object { }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        float m_Start = float.NegativeInfinity;
        public bool isPlaying { get { return clip != null && Time.time < m_Start + clip.length; } }
        public bool Play() { m_Start = Time.time; return clip != null; }
    }

    public class Animator : Behaviour
    {
        public bool applyRootMotion;
        public Vector3 deltaPosition;
        public Quaternion deltaRotation = Quaternion.identity;
        // No animation plays here, so a trigger starts nothing.
        public void SetTrigger(string name) { }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        bool m_Playing;
        public bool isPlaying { get { return m_Playing && isActiveAndEnabled; } }
        public void Play() { m_Playing = isActiveAndEnabled; }
        public void Stop() { m_Playing = false; }
        /// <summary>
        /// PlayOneShot here plays nothing and leaves isPlaying unchanged, while in Unity the source
        /// reports playing while the clip sounds.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> m_Listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_Listeners.Add(call); }
        public void RemoveListener(UnityAction call) { m_Listeners.Remove(call); }
        public void Invoke() { foreach (var call in m_Listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();
        /// <summary>
        /// Any name is accepted and stored here and the call returns true, while Unity returns
        /// false for a parameter the mixer does not expose; GetFloat here fails only for names
        /// never set.
        /// </summary>
        public bool SetFloat(string name, float value) { m_Values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return m_Values.TryGetValue(name, out value); }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        static string s_Pending;

        /// <summary>Registers the code that builds a scene's objects.</summary>
        public static void Add(string name, Action build) { s_Builders[name] = build; }

        // At the end of the frame the scene is emptied and the registered builder runs.
        public static void LoadScene(string sceneName) { s_Pending = sceneName; }

        internal static void LoadPending()
        {
            if (s_Pending == null) return;
            var name = s_Pending;
            s_Pending = null;
            foreach (var go in Host.s_Objects.ToArray())
                if (go.transform.m_Parent == null) Host.DestroyNow(go);
            s_Builders[name]();
        }

        internal static void Reset() { s_Builders.Clear(); s_Pending = null; }
    }
}
