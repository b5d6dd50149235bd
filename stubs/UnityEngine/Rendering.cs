// Stand-in for the Unity engine (UnityEngine API used by the game's scripts); not Unity's code.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>RGBA color with components in 0..1.</summary>
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color red => new Color(1f, 0f, 0f);
        public static Color green => new Color(0f, 1f, 0f);
        public static Color blue => new Color(0f, 0f, 1f);
        public static Color white => new Color(1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f);
        public static Color yellow => new Color(1f, 0.921568632f, 0.0156862754f);
        public static Color cyan => new Color(0f, 1f, 1f);
        public static Color magenta => new Color(1f, 0f, 1f);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
        public static Color grey => gray;
        public static Color clear => new Color(0f, 0f, 0f, 0f);

        public static bool operator ==(Color x, Color y) => (Vector4)x == (Vector4)y;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);

        public override bool Equals(object other) => other is Color c && r.Equals(c.r) && g.Equals(c.g) && b.Equals(c.b) && a.Equals(c.a);
        public override int GetHashCode() => ((Vector4)this).GetHashCode();
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    /// <summary>A shader, known only by name.</summary>
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> cache = new Dictionary<string, Shader>();

        Shader() { }

        /// <summary>The shader of that name (the same object for the same name).</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            // Any non-null name yields a shader in this stub, created and cached the first time it
            // is asked for, unlike Unity, which returns null for a shader name it cannot find.
            if (!cache.TryGetValue(name, out Shader s)) cache[name] = s = new Shader { name = name };
            return s;
        }

        internal static void ClearCache() => cache.Clear();
    }

    public class Texture : Object
    {
        protected Texture() { }
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Mesh : Object { }

    /// <summary>A material: a shader and named properties, which are only stored.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> props;

        public Material(Shader shader)
        {
            props = new Dictionary<string, object>();
            this.shader = shader;
        }

        public Material(Material source)
        {
            props = new Dictionary<string, object>(source.props);
            shader = source.shader;
            name = source.name;
        }

        public Shader shader { get; set; }
        public Color color { get => props.TryGetValue("_Color", out object v) ? (Color)v : Color.white; set => props["_Color"] = value; }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        public void SetFloat(string propertyName, float value) => props[propertyName] = value;
        public float GetFloat(string propertyName) => props.TryGetValue(propertyName, out object v) && v is float f ? f : 0f;
        public void SetVector(string propertyName, Vector4 vector) => props[propertyName] = vector;
        public Vector4 GetVector(string propertyName) => props.TryGetValue(propertyName, out object v) && v is Vector4 x ? x : Vector4.zero;
        public void SetColor(string propertyName, Color color) => props[propertyName] = color;
        public Color GetColor(string propertyName) => props.TryGetValue(propertyName, out object v) && v is Color c ? c : Color.clear;
        public void SetTexture(string propertyName, Texture texture) => props[propertyName] = texture;
        public Texture GetTexture(string propertyName) => props.TryGetValue(propertyName, out object v) ? v as Texture : null;

        internal override Object CloneAsset() => new Material(this) { name = name + "(Clone)" };
    }

    /// <summary>
    /// Draws nothing; keeps its materials. As in Unity, reading material/materials first gives
    /// this renderer its own copies of the shared materials.
    /// </summary>
    public class Renderer : Component
    {
        Material[] mats;
        bool instanced;

        public Renderer() { mats = new[] { new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse" } }; }

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get => mats.Length > 0 ? mats[0] : null;
            set
            {
                var copy = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1];
                copy[0] = value;
                mats = copy;
            }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])mats.Clone();
            set => mats = value == null ? new Material[0] : (Material[])value.Clone();
        }

        public Material material
        {
            get { MakeOwn(); return mats.Length > 0 ? mats[0] : null; }
            set { sharedMaterial = value; instanced = true; }
        }

        public Material[] materials
        {
            get { MakeOwn(); return (Material[])mats.Clone(); }
            set { sharedMaterials = value; instanced = true; }
        }

        void MakeOwn()
        {
            if (instanced) return;
            instanced = true;
            var own = new Material[mats.Length];
            for (int i = 0; i < mats.Length; i++)
                own[i] = mats[i] == null ? null : new Material(mats[i]) { name = mats[i].name + " (Instance)" };
            mats = own;
        }

        internal override void CopyFrom(Component src, Cloner cloner)
        {
            var r = (Renderer)src;
            enabled = r.enabled;
            mats = (Material[])r.mats.Clone();
        }
    }
}
