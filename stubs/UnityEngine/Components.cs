// Stand-in for Unity's plain state-holding components and assets (Animator, AudioSource, AudioClip, renderers,
// Sprite, Texture2D, Material, Light, ParticleSystem, Gradient, AnimationCurve, TextAsset, Canvas): they keep
// the state the scripts set and read back; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; internal set; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
    }

    // No controller runs: Play and CrossFade switch the current state at once, triggers and integers are
    // recorded, and every state has one clip of a set length.
    public class Animator : Behaviour
    {
        [SerializeField] int m_StateHash;
        [SerializeField] float m_ClipLength = 1f;
        [NonSerialized] readonly HashSet<int> m_Triggers = new HashSet<int>();
        [NonSerialized] readonly Dictionary<int, int> m_Integers = new Dictionary<int, int>();

        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name) hash = (hash ^ c) * 16777619;
            return unchecked((int)hash);
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => m_StateHash = StringToHash("Base Layer." + stateName);
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) => m_StateHash = stateNameHash;
        public void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration, int layer = -1) => m_StateHash = stateHashName;
        public void SetTrigger(string name) => m_Triggers.Add(StringToHash(name));
        public void SetTrigger(int id) => m_Triggers.Add(id);
        public void SetInteger(int id, int value) => m_Integers[id] = value;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { fullPathHash = m_StateHash };
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            new[] { new AnimatorClipInfo { clip = new AnimationClip { length = m_ClipLength } } };
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        /// <summary>
        /// The channels and stream arguments are dropped here, while Unity's AudioClip keeps
        /// channels. The length is samples over frequency, as in Unity: 44100 samples at 22050 Hz
        /// gives 2 s.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = lengthSamples / (float)frequency };
    }

    // Playing from Play until the clip has played through in real time at its pitch, or Stop; a loop goes on.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [SerializeField] float m_Volume = 1f;
        public float pitch = 1f;
        public bool loop;
        [NonSerialized] bool m_Started;
        [NonSerialized] float m_StartTime;

        public float volume { get => m_Volume; set => m_Volume = Math.Clamp(value, 0f, 1f); }
        public bool isPlaying => m_Started && clip != null && isActiveAndEnabled
            && (loop || Time.unscaledTime - m_StartTime < clip.length / Math.Abs(pitch));

        /// <summary>
        /// Play on a disabled or inactive source just leaves it stopped, with no warning, whereas
        /// Unity logs that a disabled audio source cannot play.
        /// </summary>
        public void Play()
        {
            m_Started = isActiveAndEnabled;
            m_StartTime = Time.unscaledTime;
        }
        public void Stop() => m_Started = false;
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        [NonSerialized] Material m_Material;
        /// <summary>
        /// Reading material makes one blank Material and keeps it, and there is no setter. Unity
        /// instead hands out a copy of the renderer's shared material and lets it be assigned.
        /// </summary>
        public Material material => m_Material ?? (m_Material = new Material());
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[2];
        public int positionCount { get => m_Positions.Length; set => Array.Resize(ref m_Positions, value); }
        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
        public Vector3 GetPosition(int index) => m_Positions[index];
    }

    public class TrailRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Texture2D : Object
    {
        /// <summary>
        /// Only width is kept. The height argument is dropped, while Unity's Texture2D reports
        /// both.
        /// </summary>
        public Texture2D(int width, int height) { this.width = width; }
        public int width { get; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public float pixelsPerUnit { get; private set; }
        /// <summary>
        /// rect and pivot are ignored in this stub, though Unity's Sprite keeps them in its rect
        /// and pivot properties.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, pixelsPerUnit = pixelsPerUnit };
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying turns true and nothing turns it back, whereas Unity's system stops once a
        /// non-looping run has ended.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        [SerializeField] GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientColorKey[] colorKeys { get => (GradientColorKey[])m_ColorKeys.Clone(); set => m_ColorKeys = (GradientColorKey[])value.Clone(); }
    }

    [Serializable]
    public class AnimationCurve { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}
