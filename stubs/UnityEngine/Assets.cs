// Stand-ins for Unity's art and sound assets and the Renderer (the Unity engine is not to be had here): nothing is
// drawn or played; each keeps what is set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>How long the clip plays, in seconds (a blank clip has none; EngineHost.NewAudioClip gives one a length).</summary>
        public float length { get; internal set; }
    }

    /// <summary>A shader, known by its name only.</summary>
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>The shader of that name (one object per name; the host finds the shaders its prefabs hold the same way).</summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Texture : Object
    {
        /// <summary>The texture's handle in the graphics device: there is none here, so its instance id stands for it.</summary>
        public int GetNativeTextureID() { return GetInstanceID(); }
    }

    public class Texture2D : Texture { }

    public class Sprite : Object { }

    /// <summary>A material: its shader and the shader properties set on it (a material has a property once one is set or copied to it).</summary>
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

        public int renderQueue = 2000;
        public Shader shader;

        public Material() { }

        public Material(Shader shader) { this.shader = shader; }

        /// <summary>A copy of the source: its name, shader, render queue and properties.</summary>
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            renderQueue = source.renderQueue;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
            textureOffsets = new Dictionary<string, Vector2>(source.textureOffsets);
        }

        /// <summary>The "_Color" property (white when never set).</summary>
        public Color color
        {
            get { Color c; return colors.TryGetValue("_Color", out c) ? c : Color.white; }
            set { colors["_Color"] = value; }
        }

        /// <summary>The "_MainTex" property.</summary>
        public Texture mainTexture
        {
            get { Texture t; return textures.TryGetValue("_MainTex", out t) ? t : null; }
            set { textures["_MainTex"] = value; }
        }

        public bool HasProperty(string propertyName)
        {
            return floats.ContainsKey(propertyName) || colors.ContainsKey(propertyName) || textures.ContainsKey(propertyName)
                || textureOffsets.ContainsKey(propertyName);
        }

        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }

        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }

        public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }

        public void SetTextureOffset(string propertyName, Vector2 offset) { textureOffsets[propertyName] = offset; }

        /// <summary>Readies the material's pass for drawing by hand; nothing is drawn here, so true when the shader is there.</summary>
        public bool SetPass(int pass) { return shader != null; }
    }

    /// <summary>Draws an object with its materials (nothing is drawn here); keeps its materials and shadow settings.</summary>
    public class Renderer : Component
    {
        Material[] m_materials = new Material[0];
        [NonSerialized] Material m_instance;

        public bool enabled { get; set; } = true;
        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;

        public Material[] sharedMaterials
        {
            get { return (Material[])m_materials.Clone(); }
            set { m_materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        /// <summary>The first material.</summary>
        public Material sharedMaterial
        {
            get { return m_materials.Length > 0 ? m_materials[0] : null; }
            set
            {
                if (m_materials.Length == 0) m_materials = new Material[1];
                m_materials[0] = value;
            }
        }

        /// <summary>This renderer's own first material: the first read makes it a copy of the shared one, as Unity does.</summary>
        public Material material
        {
            get
            {
                Material shared = sharedMaterial;
                if (shared == null) return null;
                if (shared != m_instance)
                {
                    m_instance = new Material(shared) { name = shared.name + " (Instance)" };
                    sharedMaterial = m_instance;
                }
                return m_instance;
            }
            set { sharedMaterial = m_instance = value; }
        }

        public Matrix4x4 localToWorldMatrix { get { return transform.localToWorldMatrix; } }

        /// <summary>The box the renderer covers in the world (a mesh renderer's is its mesh's; a bare renderer is a point).</summary>
        public Bounds bounds { get { return WorldBounds(); } }

        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
    }
}
