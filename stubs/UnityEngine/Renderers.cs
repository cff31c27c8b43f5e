// Stand-in for Unity's renderers, mesh filter, text mesh and audio source (engine stand-in): components that keep what is set
// on them; nothing is drawn or played.

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[0];
        bool m_Instanced;

        [field: SerializeField] public bool enabled { get; set; } = true;
        [field: SerializeField] public int sortingOrder { get; set; }
        /// <summary>
        /// Always a zero-size box at the transform's position, unlike Unity, whose renderer bounds
        /// enclose what it draws in world space.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = (Material[])value.Clone(); }
        }

        // This renderer's own copies of its materials, made on first use as Unity's.
        public Material[] materials
        {
            get
            {
                if (m_Materials.Length == 0) m_Materials = new[] { new Material(Shader.Find("Standard")) };
                if (!m_Instanced)
                {
                    for (int i = 0; i < m_Materials.Length; i++)
                        if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
                    m_Instanced = true;
                }
                return (Material[])m_Materials.Clone();
            }
            set
            {
                m_Materials = (Material[])value.Clone();
                m_Instanced = true;
            }
        }

        public Material material
        {
            get { return materials[0]; }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public sealed class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

        public Mesh mesh
        {
            get { return m_Mesh ?? (m_Mesh = new Mesh()); }
            set { m_Mesh = value; }
        }
    }

    public sealed class TextMesh : Component
    {
        [field: SerializeField] public string text { get; set; } = "";
        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public int fontSize { get; set; }
        [field: SerializeField] public float characterSize { get; set; } = 1f;
        [field: SerializeField] public TextAnchor anchor { get; set; }
        [field: SerializeField] public Font font { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1f;
        [field: SerializeField] public float pitch { get; set; } = 1f;
        [field: SerializeField] public bool mute { get; set; }
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public AudioRolloffMode rolloffMode { get; set; }
        public bool isPlaying { get; private set; }
        public float time { get; set; }

        /// <summary>
        /// isPlaying stays true until Stop or Pause and time never moves, unlike Unity, where a
        /// clip that is not looping stops playing at its end.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        /// <summary>
        /// The delay is ignored and play starts at once, unlike Unity, which waits that many
        /// samples first.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void Stop() { isPlaying = false; time = 0f; }
        public void Pause() { isPlaying = false; }
    }
}
