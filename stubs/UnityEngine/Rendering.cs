// Stand-in for Unity's rendering objects, which keep their state and draw nothing: Renderer,
// MeshRenderer, SkinnedMeshRenderer, Material, Shader, Texture, Texture2D, Cubemap,
// TextureFormat, Mesh, Light, Camera (with a real perspective/orthographic projection for the
// point conversions), CameraClearFlags, TextMesh, Font, FontStyle, CharacterInfo, Gizmos,
// RenderSettings, and UnityEngine.Rendering.ShadowCastingMode.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    /// <summary>
    /// The renderers hand out materials made through Shader.Find and copy them on the first use of
    /// material. The camera's world, viewport and screen conversions chain through pixelRect, which
    /// scales the normalized rect by the Screen size.
    /// </summary>
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();

        /// <summary>Shaders are known by name: Find gives the same placeholder shader for a name each time.</summary>
        public static Shader Find(string name)
        {
            Shader s;
            // Unity's Shader.Find gives null for a name it does not know; this one makes and keeps
            // a shader for any name.
            if (!s_Shaders.TryGetValue(name, out s) || s == null)
            {
                s = new Shader();
                s.name = name;
                s_Shaders[name] = s;
            }
            return s;
        }

        public static void SetGlobalFloat(string name, float value) { s_Globals[name] = value; }
        public static void SetGlobalTexture(string name, Texture value) { s_Globals[name] = value; }
        /// <summary>Nothing to compile headless.</summary>
        public static void WarmupAllShaders() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value;
            name = source.name;
        }
        internal Material() { }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        /// <summary>Every material has _MainTex and _Color; other properties once set.</summary>
        public bool HasProperty(string propertyName) { return propertyName == "_MainTex" || propertyName == "_Color" || m_Props.ContainsKey(propertyName); }

        T Get<T>(string n, T fallback) { object v; return m_Props.TryGetValue(n, out v) && v is T ? (T)v : fallback; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTexture(string name, Texture value) { m_Props[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetColor(string name, Color value) { m_Props[name] = value; }
        public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
        public void SetVector(string name, Vector4 value) { m_Props[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetFloat(string name, float value) { m_Props[name] = value; }
    }

    public enum TextureFormat
    {
        Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12,
        RGBA4444 = 13, BGRA32 = 14, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33,
        ETC_RGB4 = 34, ETC2_RGB = 45, ETC2_RGBA8 = 47,
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// mipChain is ignored here; in Unity it decides whether the texture gets mipmap levels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }
        internal Texture2D() { format = TextureFormat.RGBA32; }
        public TextureFormat format { get; internal set; }
    }

    public class Cubemap : Texture
    {
        internal Cubemap() { }
        public TextureFormat format { get; internal set; } = TextureFormat.RGBA32;
    }

    public class Mesh : Object
    {
    }

    public class Renderer : Component
    {
        // Set from the prefab data; a renderer without any gets one blank material.
        Material[] sharedMaterialsField = new Material[0];

        public bool enabled { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        /// <summary>Drawn if it would be: enabled on an active object.</summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        /// <summary>A unit box around the transform, scaled by it.</summary>
        public Bounds bounds { get { return Physics.WorldBox(transform, Vector3.zero, Vector3.one); } }

        Material[] Shared
        {
            get
            {
                // Unity does not make a material here: a renderer with no materials gives null for
                // sharedMaterial.
                if (sharedMaterialsField.Length == 0) sharedMaterialsField = new[] { new Material(Shader.Find("Standard")) { name = "Default-Material" } };
                return sharedMaterialsField;
            }
        }

        public Material sharedMaterial { get { return Shared[0]; } set { Shared[0] = value; } }
        public Material[] sharedMaterials { get { return (Material[])Shared.Clone(); } set { sharedMaterialsField = value ?? new Material[0]; } }

        /// <summary>As in Unity, the first access gives the renderer its own copy of each shared material.</summary>
        public Material material
        {
            get { MakeOwn(); return Shared[0]; }
            set { Shared[0] = value; m_Own = true; }
        }

        [NonSerialized] bool m_Own;
        void MakeOwn()
        {
            if (m_Own) return;
            m_Own = true;
            Material[] s = Shared;
            for (int i = 0; i < s.Length; i++)
                if (s[i] != null) s[i] = new Material(s[i]) { name = s[i].name + " (Instance)" };
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public int cullingMask { get; set; } = -1;
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        /// <summary>The viewport, normalized (0..1) on the screen.</summary>
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        float m_Aspect = -1f;
        public float aspect
        {
            get { return m_Aspect > 0 ? m_Aspect : (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); }
            set { m_Aspect = value; }
        }
        public void ResetAspect() { m_Aspect = -1f; }

        public Rect pixelRect { get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); } }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        /// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>World point to viewport (0..1, z = distance along the view axis).</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 v = Quaternion.Inverse(t.rotation) * (position - t.position);
            float x, y;
            if (orthographic)
            {
                x = v.x / (orthographicSize * aspect);
                y = v.y / orthographicSize;
            }
            else
            {
                float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                float z = Mathf.Abs(v.z) < 1e-6f ? 1e-6f : v.z;
                x = v.x / (z * tan * aspect);
                y = v.y / (z * tan);
            }
            return new Vector3(x * 0.5f + 0.5f, y * 0.5f + 0.5f, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float x = position.x * 2f - 1f, y = position.y * 2f - 1f, z = position.z;
            Vector3 v;
            if (orthographic) v = new Vector3(x * orthographicSize * aspect, y * orthographicSize, z);
            else
            {
                float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                v = new Vector3(x * z * tan * aspect, y * z * tan, z);
            }
            Transform t = transform;
            return t.position + t.rotation * v;
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width > 0 ? (position.x - r.x) / r.width : 0, r.height > 0 ? (position.y - r.y) / r.height : 0, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
    }

    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public struct CharacterInfo
    {
        public int index;
        public int size;
        public FontStyle style;
        public int advance { get; set; }
    }

    /// <summary>A font without glyph data: every character advances half the font size.</summary>
    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public int fontSize { get; set; } = 16;
        /// <summary>
        /// Unity returns false unless the character has first been requested into the font texture;
        /// this always returns true with a made-up advance.
        /// </summary>
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal)
        {
            int s = size > 0 ? size : fontSize;
            info = new CharacterInfo { index = ch, size = s, style = style, advance = ch == '\n' ? 0 : (s + 1) / 2 };
            return true;
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public float characterSize { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
    }

    /// <summary>Editor drawing: records the colour only.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static float ambientIntensity { get; set; } = 1f;
    }
}
