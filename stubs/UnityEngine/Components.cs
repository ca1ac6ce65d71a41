// Stand-in for UnityEngine's visual components and assets (Animator, audio, renderers, colliders, camera,
// particles, GUIText, Font, Texture, Material, TextAsset): plain holders of the values the scripts set.
// Nothing is drawn, heard or simulated. An Animator records what is played; a played state reports finished.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object { }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        internal TextAsset(string name, byte[] bytes) { m_Name = name; m_Bytes = bytes; }
        // UTF-8, without a byte order mark.
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    public class Font : Object { }
    public class Texture : Object { }
    public class Material : Object
    {
        public int renderQueue { get; set; } = 2000;
    }

    public class Renderer : Component
    {
        Material[] m_Materials = { new Material() };
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Material[] sharedMaterials { get { return m_Materials; } set { m_Materials = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteMask : Renderer { }
    public class ParticleSystemRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        readonly List<Vector3> m_Positions = new List<Vector3> { Vector3.zero, Vector3.zero };
        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Camera : Behaviour
    {
        public float aspect { get; set; } = 16f / 9f;
    }

    public class GUIText : Behaviour
    {
        public string text { get; set; }
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem m_System;
            public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
        }
        internal float m_Duration = 5f;
        public MainModule main { get { return new MainModule { m_System = this }; } }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    // Play and Stop set isPlaying; time stays where it is set (no sound plays).
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float time { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; time = 0f; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_NormalizedTime;
        // The state's name alone or with its layer path ("Base Layer.name").
        public bool IsName(string name)
        {
            return m_Name != null && (m_Name == name || name.EndsWith("." + m_Name) || m_Name.EndsWith("." + name));
        }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + m_Name); } }
    }

    // Records what is played and set; GetCurrentAnimatorStateInfo reports the last played state of a layer as
    // finished (normalizedTime past 1), since no clip runs here.
    public class Animator : Behaviour
    {
        readonly Dictionary<int, string> m_States = new Dictionary<int, string>();
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        readonly Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();
        public readonly List<string> Played = new List<string>();
        public readonly HashSet<string> Triggers = new HashSet<string>();

        public float speed { get; set; } = 1f;
        public bool isInitialized { get { return gameObject != null && gameObject.activeInHierarchy; } }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (var ch in name) h = (h ^ ch) * 16777619;
                return h;
            }
        }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_States[layer < 0 ? 0 : layer] = stateName;
            Played.Add(stateName);
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string n;
            m_States.TryGetValue(layerIndex, out n);
            return new AnimatorStateInfo { m_Name = n, m_NormalizedTime = n == null ? 0f : 1.01f };
        }

        public void SetTrigger(string name) { Triggers.Add(name); }
        public void ResetTrigger(string name) { Triggers.Remove(name); }
        public void SetBool(string name, bool value) { m_Params[name] = value; }
        public bool GetBool(string name) { object v; return m_Params.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetInteger(string name, int value) { m_Params[name] = value; }
        public void SetLayerWeight(int layerIndex, float weight) { m_LayerWeights[layerIndex] = weight; }
    }

    // Behaviours of animator states: there are no animator controllers here, so no state calls them.
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}

namespace UnityEngine.UI
{
    // The client only imports this namespace; uGUI is not used (the UI is NGUI).
    public abstract class Graphic : MonoBehaviour { }
}
