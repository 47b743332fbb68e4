// Stand-in for the engine's (UnityEngine) textures, audio, text meshes, renderers, camera and
// physics queries. Nothing is rendered or heard: textures decode and keep their size and pixels
// (PNG through StbImageSharp), audio sources keep what they play.
using System;
using System.Collections.Generic;
using System.Linq;
using StbImageSharp;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        private static Texture2D white;
        private Color32[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            // Format and mipChain are ignored: pixels are always kept as Color32, where a Unity
            // texture keeps the given format.
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public static Texture2D whiteTexture
        {
            get
            {
                if (white == null)
                {
                    white = new Texture2D(4, 4) { name = "white" };
                    white.SetPixels32(Enumerable.Repeat(new Color32(255, 255, 255, 255), 16).ToArray());
                }
                return white;
            }
        }

        public bool isReadable { get; private set; } = true;

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length != width * height) throw new ArgumentException("Array size does not match the texture.");
            pixels = (Color32[])colors.Clone();
        }

        public Color32[] GetPixels32()
        {
            if (!isReadable) throw new InvalidOperationException("Texture is not readable.");
            return (Color32[])pixels.Clone();
        }

        public void Apply() => Apply(true, false);

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
            if (makeNoLongerReadable) isReadable = false;
        }

        /// <summary>Decodes PNG (or JPG) bytes and resizes the texture to the image; false on bytes that are no image.</summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }

            width = image.Width;
            height = image.Height;
            pixels = new Color32[width * height];
            // Image rows run top to bottom; texture rows bottom to top.
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int i = ((height - 1 - y) * width + x) * 4;
                    pixels[y * width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            }
            isReadable = !markNonReadable;
            return true;
        }

        public bool LoadImage(byte[] data) => LoadImage(data, false);
    }

    public class AudioClip : Object
    {
        private float[] data;
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency == 0 ? 0f : (float)samples / frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0 || channels <= 0 || frequency <= 0) throw new ArgumentException("Invalid clip size.");
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null || offsetSamples < 0 || (long)offsetSamples * channels + data.Length > this.data.Length) return false;
            Array.Copy(data, 0, this.data, offsetSamples * channels, data.Length);
            return true;
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            if (start < 0 || start + data.Length > this.data.Length) return false;
            Array.Copy(this.data, start, data, 0, data.Length);
            return true;
        }
    }

    /// <summary>A play of a clip: which clip, at which volume, from which source.</summary>
    public sealed class AudioPlay
    {
        public AudioSource Source;
        public AudioClip Clip;
        public float Volume;
        public float At;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Every Play and PlayOneShot, in order.</summary>
        public static readonly List<AudioPlay> Played = new List<AudioPlay>();
        private float startedAt = -1f;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        /// <summary>
        /// Only kept: nothing plays on awake in this stub, whereas Unity starts the clip when the
        /// source becomes active.
        /// </summary>
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public bool ignoreListenerPause { get; set; }

        /// <summary>
        /// Pitch is not used: with loop off, a clip counts as playing for its length in seconds
        /// after Play, while in Unity a pitch of 2 ends it in half that time.
        /// </summary>
        public bool isPlaying => clip != null && startedAt >= 0f && (loop || Time.time - startedAt < clip.length);

        public void Play()
        {
            startedAt = Time.time;
            Played.Add(new AudioPlay { Source = this, Clip = clip, Volume = volume, At = Time.time });
        }

        public void PlayOneShot(AudioClip oneShot) => PlayOneShot(oneShot, 1f);

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
            => Played.Add(new AudioPlay { Source = this, Clip = oneShot, Volume = volume * volumeScale, At = Time.time });

        public void Stop() => startedAt = -1f;
    }

    public class Shader : Object
    {
        private static readonly string[] BuiltIn = { "GUI/Text Shader", "Standard", "Sprites/Default", "Unlit/Color" };
        /// <summary>
        /// Each call makes a new Shader, so two finds of one name give different objects, unlike
        /// Unity; only the four listed names are found.
        /// </summary>
        public static Shader Find(string name) => BuiltIn.Contains(name) ? new Shader { name = name } : null;
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }

    public class Font : Object
    {
        public Material material { get; set; }
    }

    public enum TextAlignment { Left, Center, Right }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        /// <summary>
        /// Ignores cameras: in Unity, isVisible is true only when some camera renders the object.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }

    public class MeshRenderer : Renderer { }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
        public Font font { get; set; }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main => FindObjectsByType<Camera>(FindObjectsSortMode.None).FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        /// <summary>
        /// Gives the object's position; Unity computes the nearest point on the collider's shape.
        /// </summary>
        public virtual Vector3 ClosestPoint(Vector3 position) => transform.position;
    }

    /// <summary>An axis-aligned box of the given size around its object's position plus center.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>The point of the box nearest to the given point: the point itself when inside.</summary>
        public override Vector3 ClosestPoint(Vector3 position)
        {
            // The transform's rotation and scale are ignored, unlike Unity, where the box turns
            // and scales with its object.
            Vector3 middle = transform.position + center;
            return new Vector3(
                Mathf.Clamp(position.x, middle.x - size.x / 2f, middle.x + size.x / 2f),
                Mathf.Clamp(position.y, middle.y - size.y / 2f, middle.y + size.y / 2f),
                Mathf.Clamp(position.z, middle.z - size.z / 2f, middle.z + size.z / 2f));
        }
    }

    public class Rigidbody : Component { }

    /// <summary>The stand-in world has no geometry: nothing blocks a line.</summary>
    public static class Physics
    {
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask, QueryTriggerInteraction queryTriggerInteraction) => false;
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) => false;
        public static bool Linecast(Vector3 start, Vector3 end) => false;
    }

    /// <summary>Keeps the parameters set on it.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        /// <summary>
        /// The trigger stays set; Unity clears it once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetFloat(string name, float value) => parameters[name] = value;
    }
}
