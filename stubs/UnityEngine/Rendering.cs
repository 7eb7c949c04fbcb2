// Stand-in for Unity's renderers and rendering assets (Renderer, SpriteRenderer, MeshRenderer, Line/TrailRenderer,
// MeshFilter, Mesh, Material, Shader, Sprite, Texture, Texture2D, RenderTexture, GL, ImageConversion, TextMesh):
// keeps their state and real pixel arrays (GL.Clear fills, ReadPixels copies, PNGs are really encoded); draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] int m_SortingOrder;
        [SerializeField] string m_SortingLayerName = "Default";
        [SerializeField] Material m_Material;
        bool instanced;         // runtime only: `material` has made this renderer's own copy
        Bounds? boundsOverride; // runtime only: set through `bounds`

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value ?? "Default"; }
        public Material sharedMaterial { get => m_Material; set { m_Material = value; instanced = false; } }

        /// As in Unity: the first read copies the shared material, so changes stay on this renderer.
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    m_Material = m_Material != null ? new Material(m_Material) : new Material((Shader)null);
                    m_Material.name = (m_Material.name.Length > 0 ? m_Material.name : "Default-Material") + " (Instance)";
                    instanced = true;
                }
                return m_Material;
            }
            set => sharedMaterial = value;
        }

        /// World-space box of the sprite or mesh through the transform (a point at the position when it has neither).
        public Bounds bounds
        {
            get
            {
                if (boundsOverride.HasValue) return boundsOverride.Value;
                Bounds local = LocalBounds();
                var m = transform.localToWorldMatrix;
                Vector3 lo = local.min, hi = local.max;
                var corners = new List<Vector3>();
                for (int i = 0; i < 8; i++)
                    corners.Add(m.MultiplyPoint3x4(new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z)));
                return Mesh.Enclose(corners);
            }
            set => boundsOverride = value;
        }

        internal virtual Bounds LocalBounds()
        {
            var mesh = GetComponent<MeshFilter>()?.sharedMesh;
            return mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
        internal override Bounds LocalBounds() => m_Sprite != null ? m_Sprite.bounds : new Bounds(Vector3.zero, Vector3.zero);
    }

    public class MeshRenderer : Renderer { }
    public class LineRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
        /// Unity copies a shared mesh on the first read; src only assigns it, so both name the same mesh here.
        public Mesh mesh { get => m_Mesh; set => m_Mesh = value; }
    }

    public sealed class Mesh : Object
    {
        [SerializeField] Vector3[] m_Vertices = new Vector3[0];
        [SerializeField] int[] m_Triangles = new int[0];
        [SerializeField] Vector2[] m_UV = new Vector2[0];
        [SerializeField] Bounds m_Bounds;

        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = (Vector3[])(value ?? new Vector3[0]).Clone(); }
        public Vector2[] uv { get => (Vector2[])m_UV.Clone(); set => m_UV = (Vector2[])(value ?? new Vector2[0]).Clone(); }
        public int[] triangles
        {
            get => (int[])m_Triangles.Clone();
            set
            {
                value ??= new int[0];
                foreach (int i in value)
                    if (i < 0 || i >= m_Vertices.Length) { Engine.Fault("Failed setting triangles. Some indices are referencing out of bounds vertices."); return; }
                m_Triangles = (int[])value.Clone();
                RecalculateBounds(); // Unity recalculates the bounds when triangles are assigned
            }
        }
        public Bounds bounds { get => m_Bounds; set => m_Bounds = value; }

        public void RecalculateBounds() => m_Bounds = Enclose(m_Vertices);
        // Nothing reads normals or tangents here, and nothing is lit or drawn.
        public void RecalculateNormals() { }
        public void RecalculateTangents() { }

        internal static Bounds Enclose(IEnumerable<Vector3> points)
        {
            bool any = false;
            Vector3 lo = Vector3.zero, hi = Vector3.zero;
            foreach (var p in points)
            {
                if (!any) { lo = hi = p; any = true; continue; }
                lo = new Vector3(Mathf.Min(lo.x, p.x), Mathf.Min(lo.y, p.y), Mathf.Min(lo.z, p.z));
                hi = new Vector3(Mathf.Max(hi.x, p.x), Mathf.Max(hi.y, p.y), Mathf.Max(hi.z, p.z));
            }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    /// Keeps the values set on it by property name; a property never set reads as 0, black or null.
    public class Material : Object
    {
        [Serializable]
        class Property
        {
            public string name;
            public float value;
            public Color color;
            public Texture texture;
            public Vector2 scale = new Vector2(1f, 1f);
        }

        [SerializeField] Shader m_Shader;
        [SerializeField] List<Property> m_Properties = new List<Property>();

        Material() { }
        public Material(Shader shader) { m_Shader = shader; }
        public Material(Material source)
        {
            name = source.name;
            m_Shader = source.m_Shader;
            foreach (var p in source.m_Properties)
                m_Properties.Add(new Property { name = p.name, value = p.value, color = p.color, texture = p.texture, scale = p.scale });
        }

        Property Get(string name, bool make)
        {
            var p = m_Properties.Find(x => x.name == name);
            if (p == null && make) m_Properties.Add(p = new Property { name = name });
            return p;
        }

        public Shader shader { get => m_Shader; set => m_Shader = value; }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureScale { get => Get("_MainTex", false)?.scale ?? new Vector2(1f, 1f); set => Get("_MainTex", true).scale = value; }

        public void SetFloat(string name, float value) => Get(name, true).value = value;
        public float GetFloat(string name) => Get(name, false)?.value ?? 0f;
        public void SetColor(string name, Color value) => Get(name, true).color = value;
        public Color GetColor(string name) => Get(name, false)?.color ?? new Color(0f, 0f, 0f, 0f);
        public void SetTexture(string name, Texture value) => Get(name, true).texture = value;
        public Texture GetTexture(string name) => Get(name, false)?.texture;
    }

    public sealed class Sprite : Object
    {
        [SerializeField] Texture2D m_Texture;
        [SerializeField] Rect m_Rect;
        [SerializeField] Vector2 m_Pivot;   // normalised, as passed to Create
        [SerializeField] float m_PixelsPerUnit = 100f;

        /// A blank placeholder sprite (Resources.Load) has a blank 2x2 texture, like the game's own placeholders.
        Sprite() { m_Texture = new Texture2D(2, 2); m_Rect = new Rect(0f, 0f, 2f, 2f); m_Pivot = new Vector2(0.5f, 0.5f); }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = pivot, m_PixelsPerUnit = pixelsPerUnit };

        public Texture2D texture => m_Texture;
        public Rect rect => m_Rect;
        public float pixelsPerUnit => m_PixelsPerUnit;
        /// In pixels from the rect's bottom-left corner, as Unity gives it.
        public Vector2 pivot => new Vector2(m_Pivot.x * m_Rect.width, m_Pivot.y * m_Rect.height);
        public Bounds bounds => new Bounds(
            new Vector3((0.5f - m_Pivot.x) * m_Rect.width / m_PixelsPerUnit, (0.5f - m_Pivot.y) * m_Rect.height / m_PixelsPerUnit, 0f),
            new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0f));
    }

    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }

    /// A texture keeps its pixels as RGBA bytes, row 0 at the bottom.
    public class Texture : Object
    {
        [SerializeField] internal int m_Width, m_Height;
        [SerializeField] internal byte[] m_Pixels = new byte[0];

        public int width => m_Width;
        public int height => m_Height;

        internal void Allocate(int w, int h) { m_Width = Math.Max(0, w); m_Height = Math.Max(0, h); m_Pixels = new byte[m_Width * m_Height * 4]; }
        internal static byte Byte(float f) => (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f);
    }

    public class Texture2D : Texture
    {
        [SerializeField] TextureFormat m_Format = TextureFormat.RGBA32;

        Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) { Allocate(width, height); }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { m_Format = textureFormat; }

        public TextureFormat format => m_Format;

        public Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0) return new Color(0f, 0f, 0f, 0f);
            int o = (Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1)) * 4;
            return new Color(m_Pixels[o] / 255f, m_Pixels[o + 1] / 255f, m_Pixels[o + 2] / 255f, m_Pixels[o + 3] / 255f);
        }
        public void SetPixel(int x, int y, Color c)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            int o = (y * m_Width + x) * 4;
            m_Pixels[o] = Byte(c.r); m_Pixels[o + 1] = Byte(c.g); m_Pixels[o + 2] = Byte(c.b); m_Pixels[o + 3] = Byte(c.a);
        }
        public Color[] GetPixels()
        {
            var all = new Color[m_Width * m_Height];
            for (int i = 0; i < all.Length; i++) all[i] = GetPixel(i % m_Width, i / m_Width);
            return all;
        }
        public void SetPixels(Color[] colors)
        {
            for (int i = 0; i < colors.Length && i < m_Width * m_Height; i++) SetPixel(i % m_Width, i / m_Width, colors[i]);
        }

        /// The pixels are kept as they are set; there is no GPU copy to update.
        public void Apply() { }

        /// Copies `source` (pixels, from the bottom-left) of RenderTexture.active to (destX, destY). With no active
        /// render texture it reads the screen, which nothing draws on here: opaque black.
        public void ReadPixels(Rect source, int destX, int destY) => ReadPixels(source, destX, destY, true);
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            var from = RenderTexture.active;
            int sx = Mathf.RoundToInt(source.x), sy = Mathf.RoundToInt(source.y);
            int w = Mathf.RoundToInt(source.width), h = Mathf.RoundToInt(source.height);
            int fromW = from != null ? from.width : Screen.width, fromH = from != null ? from.height : Screen.height;
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int fx = sx + x, fy = sy + y, tx = destX + x, ty = destY + y;
                    if (fx < 0 || fy < 0 || fx >= fromW || fy >= fromH || tx < 0 || ty < 0 || tx >= m_Width || ty >= m_Height) continue;
                    int o = (ty * m_Width + tx) * 4;
                    if (from != null) Array.Copy(from.m_Pixels, (fy * fromW + fx) * 4, m_Pixels, o, 4);
                    else { m_Pixels[o] = m_Pixels[o + 1] = m_Pixels[o + 2] = 0; m_Pixels[o + 3] = 255; }
                }
        }

        public byte[] EncodeToPNG() => Png.Encode(m_Pixels, m_Width, m_Height);

        /// Takes the size and pixels of a PNG (8-bit RGB/RGBA); false, and the texture unchanged, for anything else.
        public bool LoadImage(byte[] data)
        {
            if (!Png.Decode(data, out var rgba, out int w, out int h)) return false;
            m_Width = w; m_Height = h; m_Pixels = rgba;
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        static RenderTexture s_Active;
        static RenderTexture() { Engine.Resetting += () => s_Active = null; }

        public RenderTexture(int width, int height, int depth) { Allocate(width, height); }

        /// The render target that GL.Clear fills and Texture2D.ReadPixels reads; null is the screen.
        public static RenderTexture active { get => s_Active; set => s_Active = value; }
    }

    public static class GL
    {
        /// Fills RenderTexture.active with `backgroundColor` when `clearColor`; the screen keeps no pixels.
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) => Clear(clearDepth, clearColor, backgroundColor, 1f);
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth)
        {
            var rt = RenderTexture.active;
            if (!clearColor || rt == null) return;
            byte r = Texture.Byte(backgroundColor.r), g = Texture.Byte(backgroundColor.g), b = Texture.Byte(backgroundColor.b), a = Texture.Byte(backgroundColor.a);
            for (int o = 0; o < rt.m_Pixels.Length; o += 4) { rt.m_Pixels[o] = r; rt.m_Pixels[o + 1] = g; rt.m_Pixels[o + 2] = b; rt.m_Pixels[o + 3] = a; }
        }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(Texture2D tex, byte[] data) => tex.LoadImage(data);
    }

    public class TextMesh : Component
    {
        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }
}

namespace UnityEngine.Rendering
{
    // src names this namespace in a using directive only; one of its enums makes it exist.
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
