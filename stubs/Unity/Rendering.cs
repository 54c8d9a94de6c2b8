// Stand-in for UnityEngine cameras, renderers, textures, sprites, sprite atlases, animation and audio clips (engine, not rebuilt): nothing is drawn or heard; they hold their state, art is a blank placeholder; an audio source plays nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A camera. Screen space here is the x, y of world positions, so its conversions are identities.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        /// <summary>The first enabled camera tagged MainCamera, else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                var all = FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
                return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
            }
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.forward);
        public Ray ViewportPointToRay(Vector3 position) => new Ray(transform.position, transform.forward);
    }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>3D text (speedometers on the car models).</summary>
    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
    }

    /// <summary>A blank texture; LoadImage reads the size of PNG and JPEG data.</summary>
    public class Texture2D : Texture
    {
        protected Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public bool LoadImage(byte[] data)
        {
            if (ImageSize(data, out int w, out int h)) { width = w; height = h; return true; }
            width = height = 8;
            return false;
        }


        static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null) return false;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == (byte)'P' && d[2] == (byte)'N' && d[3] == (byte)'G')
            {
                w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
                h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
                return w > 0 && h > 0;
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
                for (int i = 2; i + 9 < d.Length;)
                {
                    if (d[i] != 0xFF) { i++; continue; }
                    byte m = d[i + 1];
                    int len = d[i + 2] << 8 | d[i + 3];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                    {
                        h = d[i + 5] << 8 | d[i + 6]; w = d[i + 7] << 8 | d[i + 8];
                        return w > 0 && h > 0;
                    }
                    i += 2 + len;
                }
            return false;
        }
    }

    public class Sprite : Object
    {
        protected Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { name = texture ? texture.name : "" };
    }

    public class AnimationClip : Object { }

    /// <summary>Samples in memory (silence unless set).</summary>
    public class AudioClip : Object
    {
        [NonSerialized] float[] m_Data = new float[0];
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels,
                m_Data = new float[Math.Max(0, lengthSamples) * Math.Max(1, channels)] };

        public bool GetData(float[] data, int offsetSamples)
        {
            int from = offsetSamples * channels;
            for (int i = 0; i < data.Length; i++) data[i] = from + i < m_Data.Length ? m_Data[from + i] : 0f;
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            int from = offsetSamples * channels;
            for (int i = 0; i < data.Length && from + i < m_Data.Length; i++) m_Data[from + i] = data[i];
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() { }
        public void Stop() { }
    }
}

namespace UnityEngine.U2D
{
    /// <summary>A sprite atlas: GetSprite gives a blank sprite with the asked name (the same one each time).</summary>
    public class SpriteAtlas : Object
    {
        [NonSerialized] readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        public Sprite GetSprite(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (!sprites.TryGetValue(name, out var s))
                sprites[name] = s = Sprite.Create(new Texture2D(64, 64) { name = name }, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
            return s;
        }
    }
}
