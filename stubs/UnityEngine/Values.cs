// Part of the plain stand-in of the Unity engine: value-holding components (renderers, animation, particles, audio, textures, screen, gizmos).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    // ------------------------------------------------------------------ Renderers and sprites

    /// <summary>Base of the renderers. Nothing is drawn; only the state is kept.</summary>
    public class Renderer : Component
    {
        /// <summary>
        /// Keeps the state that scripts give to renderers, animators, particles, audio, textures,
        /// the screen size and gizmos. Instead of simulating or drawing anything, it derives
        /// time-based answers such as playing, alive and normalized time from Time.time.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class Sprite : Object
    {
        internal Sprite() { }
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            positions[index] = position;
        }
    }

    /// <summary>Only used by [RequireComponent] in the scripts.</summary>
    public class Canvas : Behaviour
    {
    }

    // ------------------------------------------------------------------ Animation

    public class RuntimeAnimatorController : Object
    {
    }

    public class AnimationClip : Object
    {
        /// <summary>Length in seconds; set by the host since no clip data exists.</summary>
        public float length { get; set; }
    }

    public struct AnimatorStateInfo
    {
        private readonly string m_Name;
        private readonly float m_NormalizedTime;
        private readonly float m_Length;

        internal AnimatorStateInfo(string name, float normalizedTime, float length)
        {
            m_Name = name;
            m_NormalizedTime = normalizedTime;
            m_Length = length;
        }

        /// <summary>Matches the state name, or its "Layer.State" full path.</summary>
        public bool IsName(string name)
        {
            if (name == null || m_Name == null) return false;
            if (name == m_Name) return true;
            int dot = name.LastIndexOf('.');
            // Any prefix before the last dot is accepted, so "AnyLayer.Idle" matches a state named
            // Idle. Unity instead compares the name against the state's real layer path.
            return dot >= 0 && name.Substring(dot + 1) == m_Name;
        }

        public float normalizedTime { get { return m_NormalizedTime; } }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        private sealed class LayerState
        {
            public string name;
            public float startTime;      // Time.time at which the state time was last folded
            public float baseTime;       // state time (seconds, speed applied) at startTime
        }

        private readonly Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();
        private float m_Speed = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public float speed
        {
            get { return m_Speed; }
            set
            {
                foreach (LayerState s in layers.Values) Fold(s);
                m_Speed = value;
            }
        }

        private void Fold(LayerState s)
        {
            float now = Time.time;
            s.baseTime += (now - s.startTime) * m_Speed;
            s.startTime = now;
        }

        // A trigger is a bool that stays true until reset (nothing consumes it here).
        public void SetTrigger(string name) { bools[name] = true; }
        public void ResetTrigger(string name) { bools[name] = false; }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name)
        {
            bool v;
            return name != null && bools.TryGetValue(name, out v) && v;
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name)
        {
            float v;
            // An unknown name gives 0 without a message, whereas Unity also logs a warning that
            // the parameter does not exist.
            return name != null && floats.TryGetValue(name, out v) ? v : 0f;
        }

        /// <summary>Makes stateName the current state of the layer (no clips play: states last 1 s).</summary>
        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            int l = layer < 0 ? 0 : layer;
            LayerState s = new LayerState();
            s.name = stateName;
            s.startTime = Time.time;
            s.baseTime = normalizedTime;
            layers[l] = s;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            LayerState s;
            if (!layers.TryGetValue(layerIndex, out s))
                return new AnimatorStateInfo(null, 0f, 1f);
            // Every state counts as 1 s long, so normalized time is simply the state's seconds,
            // where Unity would divide by the real clip length. For example, Play at Time.time 2,
            // then speed set to 2 at 2.5 (folded base 0.5); at 3 this gives 0.5 + 0.5 × 2 = 1.5.
            float t = s.baseTime + (Time.time - s.startTime) * m_Speed;
            return new AnimatorStateInfo(s.name, t, 1f);
        }
    }

    /// <summary>Legacy Animation component.</summary>
    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        private AnimationClip playing;
        private float playStart;

        /// <summary>The default clip.</summary>
        public AnimationClip clip { get; set; }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null || newName == null) return;
            clips[newName] = clip;
        }

        /// <summary>Plays the default clip; true from now until clip.length simulated seconds have passed.</summary>
        public bool Play()
        {
            if (clip == null) return false;
            playing = clip;
            playStart = Time.time;
            return true;
        }

        public bool isPlaying
        {
            get
            {
                if (playing == null) return false;
                // Once clip.length has passed, the clip counts as stopped even where Unity would
                // keep looping it, because no wrap mode is kept here.
                if (Time.time - playStart < playing.length) return true;
                playing = null;
                return false;
            }
        }
    }

    // ------------------------------------------------------------------ Particles

    public enum ParticleSystemCurveMode
    {
        Constant = 0
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            private ParticleSystemCurveMode m_Mode;
            private float m_ConstantMin;
            private float m_ConstantMax;

            public MinMaxCurve(float constant)
            {
                m_Mode = ParticleSystemCurveMode.Constant;
                m_ConstantMin = 0f;
                m_ConstantMax = constant;
            }

            public ParticleSystemCurveMode mode { get { return m_Mode; } set { m_Mode = value; } }
            public float constant { get { return m_ConstantMax; } set { m_ConstantMax = value; } }
            public float constantMin { get { return m_ConstantMin; } set { m_ConstantMin = value; } }
            public float constantMax { get { return m_ConstantMax; } set { m_ConstantMax = value; } }
        }

        /// <summary>A handle on the system: its properties write through (as in Unity).</summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem m_ParticleSystem;

            internal EmissionModule(ParticleSystem particleSystem)
            {
                m_ParticleSystem = particleSystem;
            }

            public MinMaxCurve rate
            {
                get { return m_ParticleSystem.m_Rate; }
                set { m_ParticleSystem.m_Rate = value; }
            }
        }

        private MinMaxCurve m_Rate = new MinMaxCurve(10f);

        private bool m_Playing;
        private bool m_Paused;
        private bool m_HasStopped;
        private float m_RunStart;       // Time.time at which the current run (pause-adjusted) began
        private float m_PausedElapsed;
        private float m_StopMoment;     // Time.time at which emission last ended

        public bool playOnAwake { get; set; } = true;
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public float startLifetime { get; set; } = 5f;

        public EmissionModule emission { get { return new EmissionModule(this); } }

        private void Awake()
        {
            if (playOnAwake) Play();
        }

        // Ends a non-looping run once its duration has passed.
        private void Refresh()
        {
            if (m_Playing && !loop && Time.time - m_RunStart >= duration)
            {
                m_Playing = false;
                m_HasStopped = true;
                m_StopMoment = m_RunStart + duration;
            }
        }

        public void Play()
        {
            Refresh();
            if (m_Playing) return;
            if (m_Paused)
            {
                m_Paused = false;
                m_Playing = true;
                m_RunStart = Time.time - m_PausedElapsed;
                return;
            }
            m_Playing = true;
            m_RunStart = Time.time;
        }

        public void Stop()
        {
            Refresh();
            if (!m_Playing && !m_Paused) return;
            m_Playing = false;
            m_Paused = false;
            m_HasStopped = true;
            m_StopMoment = Time.time;
        }

        public void Pause()
        {
            Refresh();
            if (!m_Playing) return;
            m_PausedElapsed = Time.time - m_RunStart;
            m_Playing = false;
            m_Paused = true;
        }

        public bool isPlaying { get { Refresh(); return m_Playing; } }

        /// <summary>True while playing or paused, and for startLifetime seconds after emission ended.</summary>
        public bool IsAlive()
        {
            Refresh();
            if (m_Playing || m_Paused) return true;
            // Aliveness comes from times alone, unlike Unity, which counts live particles. A
            // non-looping run played at 0 with duration 5 and startLifetime 5 is alive until 10,
            // even with a rate of 0.
            return m_HasStopped && Time.time < m_StopMoment + startLifetime;
        }
    }

    // ------------------------------------------------------------------ Audio

    public class AudioClip : Object
    {
        internal AudioClip() { }

        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        /// <summary>length = lengthSamples / frequency seconds, as in Unity.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (frequency <= 0) throw new ArgumentException("Frequency must be positive.", "frequency");
            // Unity also throws when channels is 0 or less; this stub accepts any channel count.
            if (lengthSamples <= 0) throw new ArgumentException("Length of created clip must be larger than 0.", "lengthSamples");
            AudioClip c = new AudioClip();
            c.name = name;
            c.samples = lengthSamples;
            c.channels = channels;
            c.frequency = frequency;
            c.length = (float)lengthSamples / frequency;
            return c;
        }
    }

    public class AudioSource : Behaviour
    {
        private float m_Volume = 1f;
        private float m_Pitch = 1f;
        private bool m_Playing;
        private float m_Played;         // seconds of the clip played before m_StartTime
        private float m_StartTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set
            {
                m_Played = Position();
                m_StartTime = Time.time;
                m_Pitch = value < -3f ? -3f : (value > 3f ? 3f : value);
            }
        }

        private void Awake()
        {
            if (playOnAwake && clip != null) Play();
        }

        private float Position()
        {
            return m_Played + (m_Playing ? (Time.time - m_StartTime) * Math.Abs(m_Pitch) : 0f);
        }

        /// <summary>True from Play until Stop, Pause or, unless looping, the end of the clip.</summary>
        public bool isPlaying
        {
            get { return m_Playing && (loop || clip == null || Position() < clip.length); }
        }

        /// <summary>Starts the clip (restarts it if playing; resumes it if paused). Nothing sounds: each play is logged.</summary>
        public void Play()
        {
            if (clip == null) return;
            Debug.Log("Sound: " + clip.name + " (volume " + volume + ", pitch " + pitch + ")");
            if (m_Playing) m_Played = 0f;
            m_Playing = true;
            m_StartTime = Time.time;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Played = 0f;
        }

        public void Pause()
        {
            m_Played = Position();
            m_Playing = false;
        }
    }

    // ------------------------------------------------------------------ Textures

    public enum TextureFormat
    {
        RGB24 = 3
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>CPU-side 8-bit-per-channel pixels; y = 0 is the bottom row, as in Unity.</summary>
    public class Texture2D : Texture
    {
        private readonly byte[] rgba;   // 4 bytes per pixel, row-major from the bottom row

        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture dimensions must not be negative.");
            this.width = width;
            this.height = height;
            format = textureFormat;
            rgba = new byte[width * height * 4];
        }

        private static byte ToByte(float f)
        {
            if (float.IsNaN(f) || f <= 0f) return 0;
            if (f >= 1f) return 255;
            return (byte)Math.Round(f * 255f);
        }

        private void Store(int x, int y, Color c)
        {
            int i = (y * width + x) * 4;
            switch (format)
            {
                case TextureFormat.RGB24:
                    rgba[i] = ToByte(c.r); rgba[i + 1] = ToByte(c.g); rgba[i + 2] = ToByte(c.b); rgba[i + 3] = 255;
                    break;
                default:
                    rgba[i] = ToByte(c.r); rgba[i + 1] = ToByte(c.g); rgba[i + 2] = ToByte(c.b); rgba[i + 3] = ToByte(c.a);
                    break;
            }
        }

        /// <summary>No renderer exists: the read pixels are black and opaque.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int w = (int)source.width;
            int h = (int)source.height;
            Color black = new Color(0f, 0f, 0f, 1f);
            for (int y = 0; y < h; y++)
            {
                int ty = destY + y;
                if (ty < 0 || ty >= height) continue;
                for (int x = 0; x < w; x++)
                {
                    int tx = destX + x;
                    if (tx < 0 || tx >= width) continue;
                    Store(tx, ty, black);
                }
            }
        }

        /// <summary>
        /// The body is empty. Unity uploads the pixels to the GPU here, but in this stub the stored
        /// bytes are the only copy, so changes need no Apply.
        /// </summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
        {
        }

        /// <summary>A real PNG: 8-bit RGB for RGB24, RGBA otherwise; top row first.</summary>
        public byte[] EncodeToPNG()
        {
            bool rgb = format == TextureFormat.RGB24;
            int channels = rgb ? 3 : 4;

            byte[] raw = new byte[height * (1 + width * channels)];
            int o = 0;
            for (int y = height - 1; y >= 0; y--)
            {
                raw[o++] = 0; // filter: none
                for (int x = 0; x < width; x++)
                {
                    int i = (y * width + x) * 4;
                    raw[o++] = rgba[i];
                    raw[o++] = rgba[i + 1];
                    raw[o++] = rgba[i + 2];
                    if (!rgb) raw[o++] = rgba[i + 3];
                }
            }

            byte[] compressed;
            using (MemoryStream ms = new MemoryStream())
            {
                using (ZLibStream z = new ZLibStream(ms, CompressionLevel.Optimal, true))
                {
                    z.Write(raw, 0, raw.Length);
                }
                compressed = ms.ToArray();
            }

            byte[] ihdr = new byte[13];
            WriteBE(ihdr, 0, (uint)width);
            WriteBE(ihdr, 4, (uint)height);
            ihdr[8] = 8;                     // bit depth
            ihdr[9] = (byte)(rgb ? 2 : 6);   // colour type: RGB or RGBA
            ihdr[10] = 0;                    // compression
            ihdr[11] = 0;                    // filter method
            ihdr[12] = 0;                    // no interlace

            using (MemoryStream png = new MemoryStream())
            {
                png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
                WriteChunk(png, "IHDR", ihdr);
                WriteChunk(png, "IDAT", compressed);
                WriteChunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        private static void WriteBE(byte[] b, int offset, uint v)
        {
            b[offset] = (byte)(v >> 24);
            b[offset + 1] = (byte)(v >> 16);
            b[offset + 2] = (byte)(v >> 8);
            b[offset + 3] = (byte)v;
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            WriteBE(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);

            uint crc = 0xFFFFFFFFu;
            crc = Crc32Update(crc, head, 4, 4);
            crc = Crc32Update(crc, data, 0, data.Length);
            crc ^= 0xFFFFFFFFu;
            byte[] tail = new byte[4];
            WriteBE(tail, 0, crc);
            s.Write(tail, 0, 4);
        }

        private static uint[] s_CrcTable;

        private static uint Crc32Update(uint crc, byte[] data, int offset, int count)
        {
            if (s_CrcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                s_CrcTable = table;
            }
            for (int i = offset; i < offset + count; i++)
                crc = s_CrcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }

    // ------------------------------------------------------------------ Screen, gizmos, immediate GUI

    public static class Screen
    {
        /// <summary>Settable by the host (there is no window).</summary>
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
    }

    /// <summary>Nothing is drawn; the lines are kept for Host.DrawGizmos.</summary>
    public static class Gizmos
    {
        internal static readonly List<(Vector3, Vector3, Color)> lines = new List<(Vector3, Vector3, Color)>();

        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { lines.Add((from, to, color)); }
        /// <summary>
        /// Records nothing, so spheres never reach the kept line list. In Unity, gizmo spheres are
        /// drawn in the Scene view.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    /// <summary>Nothing is drawn and nothing is ever clicked; the texts laid out in a frame's OnGUI are kept (Host.GUI).</summary>
    public static class GUILayout
    {
        internal static readonly List<string> shown = new List<string>();
        public static void Label(string text) { shown.Add(text); }
        public static bool Button(string text) { shown.Add(text); return false; }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
    }
}
