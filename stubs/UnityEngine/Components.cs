// Stand-in for Unity's plain state-holding components and assets (Animator, AudioSource, AudioClip, renderers, Sprite, Texture2D, Material, Light, ParticleSystem, Gradient, AnimationCurve, TextAsset, Canvas).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        internal float m_Length;

        public float length { get { return m_Length; } }
    }

    public struct AnimatorClipInfo
    {
        private AnimationClip m_Clip;
        private float m_Weight;

        internal AnimatorClipInfo(AnimationClip clip, float weight)
        {
            m_Clip = clip;
            m_Weight = weight;
        }

        public AnimationClip clip { get { return m_Clip; } }
        public float weight { get { return m_Weight; } }
    }

    public struct AnimatorStateInfo
    {
        private int m_FullPath;
        private int m_Name;
        private float m_NormalizedTime;

        internal AnimatorStateInfo(int fullPath, int shortName, float normalizedTime)
        {
            m_FullPath = fullPath;
            m_Name = shortName;
            m_NormalizedTime = normalizedTime;
        }

        public int fullPathHash { get { return m_FullPath; } }
        public int shortNameHash { get { return m_Name; } }
        public float normalizedTime { get { return m_NormalizedTime; } }

        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash != 0 && (hash == m_FullPath || hash == m_Name);
        }
    }

    // No controller is simulated: Play/CrossFade switch the current state at once, triggers and
    // integers are only recorded, and the current state has one clip of a set length.
    public class Animator : Behaviour
    {
        [SerializeField] private int m_StateHash;
        [SerializeField] private int m_ShortNameHash;
        // Not Unity: the host sets the length of the one clip the current state reports.
        [SerializeField] private float m_ClipLength = 1f;

        [NonSerialized] private float m_StateStartTime;
        [NonSerialized] private string m_StateName;
        [NonSerialized] private AnimationClip m_Clip;
        [NonSerialized] private HashSet<int> m_Triggers;
        [NonSerialized] private Dictionary<int, int> m_Integers;

        // Not Unity: the length of the clip GetCurrentAnimatorClipInfo reports.
        public float clipLength
        {
            get { return m_ClipLength; }
            set { m_ClipLength = value; }
        }

        public static int StringToHash(string name)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            uint hash = 2166136261;
            for (int i = 0; i < name.Length; i++)
            {
                hash ^= name[i];
                hash *= 16777619;
            }
            return unchecked((int)hash);
        }

        private HashSet<int> Triggers
        {
            get
            {
                if (m_Triggers == null) m_Triggers = new HashSet<int>();
                return m_Triggers;
            }
        }

        private Dictionary<int, int> Integers
        {
            get
            {
                if (m_Integers == null) m_Integers = new Dictionary<int, int>();
                return m_Integers;
            }
        }

        private void SetState(int fullPathHash, int shortNameHash, string stateName, float normalizedTime)
        {
            bool same = fullPathHash == m_StateHash;
            m_StateHash = fullPathHash;
            m_ShortNameHash = shortNameHash;
            m_StateName = stateName;
            if (float.IsNegativeInfinity(normalizedTime) || float.IsNaN(normalizedTime))
            {
                if (!same) m_StateStartTime = Time.time;
            }
            else
            {
                m_StateStartTime = Time.time - normalizedTime * m_ClipLength;
            }
        }

        private void SetState(string stateName, float normalizedTime)
        {
            SetState(StringToHash("Base Layer." + stateName), StringToHash(stateName), stateName, normalizedTime);
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            SetState(stateName, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            SetState(stateNameHash, stateNameHash, null, normalizedTime);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            SetState(stateName, normalizedTimeOffset);
        }

        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            SetState(stateHashName, stateHashName, null, normalizedTimeOffset);
        }

        public void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
        {
            SetState(stateHashName, stateHashName, null, m_ClipLength > 0f ? fixedTimeOffset / m_ClipLength : 0f);
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void SetTrigger(int id)
        {
            Triggers.Add(id);
        }

        public void ResetTrigger(string name)
        {
            Triggers.Remove(StringToHash(name));
        }

        public void SetInteger(string name, int value)
        {
            SetInteger(StringToHash(name), value);
        }

        public void SetInteger(int id, int value)
        {
            Integers[id] = value;
        }

        public int GetInteger(int id)
        {
            int value;
            return Integers.TryGetValue(id, out value) ? value : 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float normalizedTime = m_ClipLength > 0f ? (Time.time - m_StateStartTime) / m_ClipLength : 0f;
            return new AnimatorStateInfo(m_StateHash, m_ShortNameHash, normalizedTime);
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            if (m_Clip == null) m_Clip = new AnimationClip();
            m_Clip.m_Length = m_ClipLength;
            m_Clip.name = m_StateName ?? string.Empty;
            return new AnimatorClipInfo[] { new AnimatorClipInfo(m_Clip, 1f) };
        }
    }

    public class AudioClip : Object
    {
        private float m_Length;

        private AudioClip()
        {
        }

        public float length { get { return m_Length; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Length = frequency > 0 ? lengthSamples / (float)frequency : 0f;
            return clip;
        }
    }

    // isPlaying from Play until the clip has played through (in real time, at the set pitch), or Stop.
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_audioClip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;

        [NonSerialized] private bool m_Started;
        [NonSerialized] private float m_StartTime;

        public AudioClip clip
        {
            get { return m_audioClip; }
            set { m_audioClip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Math.Clamp(value, 0f, 1f); }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        public bool isPlaying
        {
            get
            {
                if (!m_Started || m_audioClip == null || !isActiveAndEnabled) return false;
                if (m_Loop) return true;
                float speed = Math.Abs(m_Pitch);
                if (speed == 0f) return true;
                return Time.unscaledTime - m_StartTime < m_audioClip.length / speed;
            }
        }

        public void Play()
        {
            if (!isActiveAndEnabled) return;
            m_Started = true;
            m_StartTime = Time.unscaledTime;
        }

        public void Stop()
        {
            m_Started = false;
        }
    }

    public class Material : Object
    {
        private Vector2 m_MainTextureOffset;
        private Color m_Color = Color.white;

        public Material()
        {
        }

        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            m_MainTextureOffset = source.m_MainTextureOffset;
            m_Color = source.m_Color;
        }

        public Vector2 mainTextureOffset
        {
            get { return m_MainTextureOffset; }
            set { m_MainTextureOffset = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_Material;

        [NonSerialized] private Material m_InstanceMaterial;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        public Material material
        {
            get
            {
                if (m_InstanceMaterial == null || m_InstanceMaterial != m_Material)
                {
                    m_InstanceMaterial = m_Material != null ? new Material(m_Material) : new Material();
                    m_Material = m_InstanceMaterial;
                }
                return m_InstanceMaterial;
            }
        }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] m_Positions = new Vector3[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };
        [SerializeField] private float m_StartWidth = 1f;
        [SerializeField] private float m_EndWidth = 1f;

        public int positionCount
        {
            get { return m_Positions.Length; }
            set
            {
                int count = Math.Max(0, value);
                Array.Resize(ref m_Positions, count);
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.Log("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.Log("LineRenderer.GetPosition index out of bounds!");
                return new Vector3(0f, 0f, 0f);
            }
            return m_Positions[index];
        }

        public float startWidth
        {
            get { return m_StartWidth; }
            set { m_StartWidth = value; }
        }

        public float endWidth
        {
            get { return m_EndWidth; }
            set { m_EndWidth = value; }
        }
    }

    public class TrailRenderer : Renderer
    {
        public void Clear()
        {
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_FlipX;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public bool flipX
        {
            get { return m_FlipX; }
            set { m_FlipX = value; }
        }
    }

    public class Texture : Object
    {
        private int m_Width;
        private int m_Height;

        protected Texture(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height)
        {
        }
    }

    public class Sprite : Object
    {
        private Texture2D m_Texture;
        private Rect m_Rect;
        private float m_PixelsPerUnit;

        private Sprite()
        {
        }

        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }
        public float pixelsPerUnit { get { return m_PixelsPerUnit; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Sprite sprite = new Sprite();
            sprite.m_Texture = texture;
            sprite.m_Rect = rect;
            sprite.m_PixelsPerUnit = pixelsPerUnit;
            return sprite;
        }
    }

    public class Light : Behaviour
    {
        [SerializeField] private float m_Intensity = 1f;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private float m_Range = 10f;

        public float intensity
        {
            get { return m_Intensity; }
            set { m_Intensity = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public float range
        {
            get { return m_Range; }
            set { m_Range = value; }
        }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] private bool m_Playing;

        public bool isPlaying { get { return m_Playing; } }
        public bool isStopped { get { return !m_Playing; } }

        public void Play()
        {
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void Clear()
        {
        }
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        [SerializeField] private GradientColorKey[] m_ColorKeys = new GradientColorKey[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        [SerializeField] private GradientAlphaKey[] m_AlphaKeys = new GradientAlphaKey[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys
        {
            get { return m_ColorKeys == null ? new GradientColorKey[0] : (GradientColorKey[])m_ColorKeys.Clone(); }
            set { m_ColorKeys = value == null ? new GradientColorKey[0] : (GradientColorKey[])value.Clone(); }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return m_AlphaKeys == null ? new GradientAlphaKey[0] : (GradientAlphaKey[])m_AlphaKeys.Clone(); }
            set { m_AlphaKeys = value == null ? new GradientAlphaKey[0] : (GradientAlphaKey[])value.Clone(); }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        public Color Evaluate(float time)
        {
            float r = 1f, g = 1f, b = 1f, a = 1f;
            if (m_ColorKeys != null && m_ColorKeys.Length > 0)
            {
                GradientColorKey[] keys = (GradientColorKey[])m_ColorKeys.Clone();
                Array.Sort(keys, (x, y) => x.time.CompareTo(y.time));
                int lo, hi;
                float t;
                FindSegment(keys.Length, i => keys[i].time, time, out lo, out hi, out t);
                Color c0 = keys[lo].color, c1 = keys[hi].color;
                r = c0.r + (c1.r - c0.r) * t;
                g = c0.g + (c1.g - c0.g) * t;
                b = c0.b + (c1.b - c0.b) * t;
            }
            if (m_AlphaKeys != null && m_AlphaKeys.Length > 0)
            {
                GradientAlphaKey[] keys = (GradientAlphaKey[])m_AlphaKeys.Clone();
                Array.Sort(keys, (x, y) => x.time.CompareTo(y.time));
                int lo, hi;
                float t;
                FindSegment(keys.Length, i => keys[i].time, time, out lo, out hi, out t);
                a = keys[lo].alpha + (keys[hi].alpha - keys[lo].alpha) * t;
            }
            return new Color(r, g, b, a);
        }

        internal static void FindSegment(int count, Func<int, float> timeAt, float time, out int lo, out int hi, out float t)
        {
            lo = 0;
            hi = 0;
            t = 0f;
            if (time <= timeAt(0)) return;
            if (time >= timeAt(count - 1))
            {
                lo = hi = count - 1;
                return;
            }
            for (int i = 0; i < count - 1; i++)
            {
                float t0 = timeAt(i), t1 = timeAt(i + 1);
                if (time >= t0 && time <= t1)
                {
                    lo = i;
                    hi = i + 1;
                    t = t1 > t0 ? (time - t0) / (t1 - t0) : 0f;
                    return;
                }
            }
        }
    }

    [Serializable]
    public struct Keyframe
    {
        [SerializeField] private float m_Time;
        [SerializeField] private float m_Value;

        public Keyframe(float time, float value)
        {
            m_Time = time;
            m_Value = value;
        }

        public float time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }

        public float value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Curve = new Keyframe[0];

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            m_Curve = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
            Array.Sort(m_Curve, (x, y) => x.time.CompareTo(y.time));
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public float Evaluate(float time)
        {
            if (m_Curve == null || m_Curve.Length == 0) return 0f;
            Keyframe[] keys = m_Curve;
            int lo, hi;
            float t;
            Gradient.FindSegment(keys.Length, i => keys[i].time, time, out lo, out hi, out t);
            return keys[lo].value + (keys[hi].value - keys[lo].value) * t;
        }
    }

    public class TextAsset : Object
    {
        private string m_Text;

        public TextAsset(string text)
        {
            m_Text = text ?? string.Empty;
        }

        public string text { get { return m_Text; } }

        public byte[] bytes { get { return Encoding.UTF8.GetBytes(m_Text); } }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public class Canvas : Behaviour
    {
        [SerializeField] private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField] private Camera m_Camera;
        [SerializeField] private int m_SortingOrder;

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set { m_RenderMode = value; }
        }

        public Camera worldCamera
        {
            get { return m_Camera; }
            set { m_Camera = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }
    }
}
