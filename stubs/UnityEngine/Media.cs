// Stand-in for Unity's rendering, particles and audio (UnityEngine, UnityEngine.Rendering): they
// keep the values the scripts set, so the host can show them; nothing is drawn or heard. Not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60;
        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        /// <summary>The camera on the active object tagged MainCamera.</summary>
        public static Camera main { get { var go = GameObject.FindWithTag("MainCamera"); return go != null ? go.GetComponent<Camera>() : null; } }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader carrying the given name; Unity returns null when no shader
        /// of that name is found.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public int renderQueue { get; set; }

        public Material(Shader shader) { name = shader != null ? shader.name : "material"; }
        public Material(Material source) : this((Shader)null)
        {
            name = source.name + " (Instance)";
            renderQueue = source.renderQueue;
            // Only textures and colours are copied, so a copy starts with no texture offsets;
            // Unity's copy keeps every property of the source.
            foreach (var t in source.textures) textures[t.Key] = t.Value;
            foreach (var c in source.colors) colors[c.Key] = c.Value;
        }

        public void SetTexture(string property, Texture texture) { textures[property] = texture; }
        public Texture GetTexture(string property) { return textures.TryGetValue(property, out var t) ? t : null; }
        public void SetColor(string property, Color color) { colors[property] = color; }
        public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
    }

    public class Renderer : Component
    {
        [SerializeField] Material m_Material;
        bool instanced;

        /// <summary>The first read gives the renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!instanced) { m_Material = m_Material != null ? new Material(m_Material) : new Material((Shader)null); instanced = true; }
                return m_Material;
            }
            set { m_Material = value; instanced = true; }
        }
        public Material sharedMaterial { get { return m_Material; } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
    }

    public class ParticleSystemRenderer : Renderer
    {
        [SerializeField] Vector3 m_Pivot;
        public Vector3 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
    }

    /// <summary>The modules are handles: a write through one reaches the system.</summary>
    public class ParticleSystem : Component
    {
        [SerializeField] internal float rate, startRotation, startSpeed;
        [SerializeField] internal Vector3 force, velocity;
        /// <summary>
        /// Empty here, so nothing starts emitting; Unity starts the system playing.
        /// </summary>
        public void Play() { }

        public EmissionModule emission { get { return new EmissionModule { system = this }; } }
        public ForceOverLifetimeModule forceOverLifetime { get { return new ForceOverLifetimeModule { system = this }; } }
        public MainModule main { get { return new MainModule { system = this }; } }
        public VelocityOverLifetimeModule velocityOverLifetime { get { return new VelocityOverLifetimeModule { system = this }; } }

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public float rateOverTime { get { return system.rate; } set { system.rate = value; } }
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public float startRotation { get { return system.startRotation; } set { system.startRotation = value; } }
            public float startSpeed { get { return system.startSpeed; } set { system.startSpeed = value; } }
        }

        public struct ForceOverLifetimeModule
        {
            internal ParticleSystem system;
            public float x { get { return system.force.x; } set { system.force.x = value; } }
            public float y { get { return system.force.y; } set { system.force.y = value; } }
            public float z { get { return system.force.z; } set { system.force.z = value; } }
        }

        public struct VelocityOverLifetimeModule
        {
            internal ParticleSystem system;
            public float x { get { return system.velocity.x; } set { system.velocity.x = value; } }
            public float y { get { return system.velocity.y; } set { system.velocity.y = value; } }
            public float z { get { return system.velocity.z; } set { system.velocity.z = value; } }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>Plays for the clip's length of real time, and says what it plays.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1;
        float left;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = value; } }
        public bool isPlaying { get { return left > 0; } }

        public void Play()
        {
            if (m_Clip == null) return;
            left = m_Clip.length;
            // Unity logs nothing when a clip plays; here the log line is how the host learns which
            // sound played. isPlaying turns false only as Tick counts the clip's length down.
            Debug.Log("[sound] " + m_Clip.name);
        }

        internal void Tick(float deltaTime) { if (left > 0) left -= deltaTime; }
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        [SerializeField] int m_SortingOrder;
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
    }
}
