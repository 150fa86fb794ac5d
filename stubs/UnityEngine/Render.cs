// Stand-in for UnityEngine (the Unity engine): Camera, audio, materials, textures, sprites, renderers, ParticleSystem (no drawing, no sound: state only).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public bool orthographic;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public Color backgroundColor = Color.black;
        public float depth;
        public int cullingMask = -1;
        public static Camera main =>
            Host.All<Camera>().FirstOrDefault(c => c.enabledFlag && c.gameObject.tag == "MainCamera");
        public static Camera[] allCameras => Host.All<Camera>().Where(c => c.enabledFlag).ToArray();
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        // Screen point (pixels, z = distance in front of the camera) to world, and back.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float hy = orthographic ? orthographicSize : p.z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float x = (p.x / pixelWidth * 2 - 1) * hy * aspect, y = (p.y / pixelHeight * 2 - 1) * hy;
            return transform.position + transform.rotation * new Vector3(x, y, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float hy = orthographic ? orthographicSize : Math.Max(1e-6f, l.z) * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3((l.x / (hy * aspect) + 1) / 2 * pixelWidth, (l.y / hy + 1) / 2 * pixelHeight, l.z);
        }
        public Ray ScreenPointToRay(Vector3 p)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
            var o = transform.position;
            return new Ray(o, ScreenToWorldPoint(new Vector3(p.x, p.y, 1f)) - o);
        }
        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z));
        public Vector3 WorldToViewportPoint(Vector3 w) { var s = WorldToScreenPoint(w); return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
        public AudioClip() { }
        public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip(name, (float)lengthSamples / Math.Max(1, frequency));
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute, playOnAwake = true;
        double startedAt = -1;
        public bool isPlaying => startedAt >= 0 && isActiveAndEnabled && (loop || clip == null || Time.unscaledTimeAsDouble - startedAt < clip.length);
        public float time => startedAt < 0 ? 0 : (float)(Time.unscaledTimeAsDouble - startedAt);
        public void Play() { if (clip != null) startedAt = Time.unscaledTimeAsDouble; }
        public void Stop() => startedAt = -1;
        /// <summary>
        /// Unlike Unity, where Pause keeps the playback position, this stub pauses by stopping:
        /// isPlaying turns false and time drops to 0.
        /// </summary>
        public void Pause() => startedAt = -1;
        /// <summary>
        /// Plays nothing and leaves isPlaying and time untouched in this stub, while Unity plays
        /// the clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        internal override void EngineAwake() { if (playOnAwake) Play(); }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Gives a new Shader for any name in this stub, even one that exists nowhere; Unity
        /// returns null when no shader has that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name.GetHashCode();
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Each read builds a new 4x4 texture here, whereas Unity returns one shared white texture.
        /// </summary>
        public static Texture2D whiteTexture => new Texture2D(4, 4) { name = "white" };
        public void SetPixel(int x, int y, Color c) { }
        public void Apply() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? "Material"; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
            foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
        }
        public Material() : this((Shader)null) { }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
        public bool HasProperty(string name) => colors.ContainsKey(name) || floats.ContainsKey(name) || textures.ContainsKey(name);
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var f) ? f : 0f;
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
        /// <summary>
        /// Keywords are ignored by this stub, unlike Unity, which turns shader variants on or off.
        /// </summary>
        public void EnableKeyword(string keyword) { }
        public void DisableKeyword(string keyword) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; } = new Rect(0, 0, 100, 100);
        public Vector2 pivot { get; private set; } = new Vector2(50, 50);
        public float pixelsPerUnit { get; private set; } = 100f;
        public Bounds bounds => new Bounds(new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0),
            new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "Sprite" };
    }

    // Renderers draw nothing; bounds are a unit box (or the sprite) placed and scaled by the transform.
    public class Renderer : Component
    {
        bool on = true;
        Material[] shared = new Material[0];
        bool instanced;
        public bool enabled { get => on; set => on = value; }
        /// <summary>
        /// True whenever the renderer is on and its object active, with no camera involved; Unity
        /// reports it only when some camera renders the object.
        /// </summary>
        public bool isVisible => on && gameObject.activeInHierarchy;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material sharedMaterial { get => shared.Length > 0 ? shared[0] : null; set { shared = new[] { value }; instanced = false; } }
        public Material[] sharedMaterials { get => shared; set { shared = value ?? new Material[0]; instanced = false; } }
        public Material material
        {
            get { Instance(); return shared.Length > 0 ? shared[0] : null; }
            set { shared = new[] { value }; instanced = true; }
        }
        public Material[] materials { get { Instance(); return shared; } set { shared = value ?? new Material[0]; instanced = true; } }
        void Instance()
        {
            if (instanced) return;
            if (shared.Length == 0) shared = new[] { new Material() { name = "Default-Material" } };
            shared = shared.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
            instanced = true;
        }
        protected virtual Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.one);
        public Bounds bounds
        {
            get
            {
                var lb = LocalBounds; var b = new Bounds(transform.TransformPoint(lb.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(lb.center + Vector3.Scale(lb.extents, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
                return b;
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        protected override Bounds LocalBounds => sprite != null ? sprite.bounds : new Bounds(Vector3.zero, Vector3.zero);
    }

    // Plays for main.duration (+ startLifetime for the last particles) unless looping; IsAlive while that lasts.
    public class ParticleSystem : Component
    {
        float duration = 1f, lifetime = 1f;
        bool loop, playOnAwake = true;
        double startedAt = -1;
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get => ps.duration; set => ps.duration = value; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
            public bool playOnAwake { get => ps.playOnAwake; set => ps.playOnAwake = value; }
            public float startLifetimeMultiplier { get => ps.lifetime; set => ps.lifetime = value; }
        }
        public MainModule main => new MainModule(this);
        public bool isPlaying => startedAt >= 0 && (loop || Time.timeAsDouble - startedAt < duration);
        public bool isStopped => !IsAlive();
        public void Play() => Play(true);
        public void Play(bool withChildren) { startedAt = Time.timeAsDouble; if (withChildren) foreach (var c in Kids()) c.Play(false); }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren)
        {
            if (startedAt >= 0 && (loop || Time.timeAsDouble - startedAt < duration)) startedAt = Time.timeAsDouble - duration;
            if (withChildren) foreach (var c in Kids()) c.Stop(false);
        }
        /// <summary>
        /// Removes nothing in this stub, so IsAlive stays as it was; Unity clears the existing
        /// particles.
        /// </summary>
        public void Clear() { }
        /// <summary>
        /// The count is ignored here: if not yet started, startedAt is set duration seconds back,
        /// so isPlaying is false but IsAlive lasts one startLifetimeMultiplier (1 s by default);
        /// Unity emits count particles at once.
        /// </summary>
        public void Emit(int count) { if (startedAt < 0) startedAt = Time.timeAsDouble - duration; }
        public bool IsAlive() => IsAlive(true);
        public bool IsAlive(bool withChildren) =>
            (startedAt >= 0 && (loop || Time.timeAsDouble - startedAt < duration + lifetime)) || (withChildren && Kids().Any(c => c.IsAlive(false)));
        IEnumerable<ParticleSystem> Kids() => gameObject.GetComponentsInChildren<ParticleSystem>(true).Where(c => c != this);
        internal override void EngineAwake() { if (playOnAwake) Play(false); }
    }
}
