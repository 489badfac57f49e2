// Stand-in for the Unity engine's rendering and immediate-mode GUI (Renderer, Material, Texture2D,
// LineRenderer, Light, Camera, Graphics, GUI, GUIStyle, TextAsset, BlurEffect): nothing is drawn on a
// screen; materials and textures keep their values, and each OnGUI pass is recorded in
// Engine.Drawn for the host to print and tests to read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_properties;
        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            m_properties = new Dictionary<string, object>();
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_properties = new Dictionary<string, object>(source.m_properties);
        }

        internal override Object CloneObject() { return new Material(this) { name = name + "(Clone)" }; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        /// <summary>
        /// HasProperty here is true only for names already set on this material, whereas Unity asks
        /// the shader, so it can report a property that was never set.
        /// </summary>
        public bool HasProperty(string name) { return m_properties.ContainsKey(name); }

        T Get<T>(string name)
        {
            object v;
            return m_properties.TryGetValue(name, out v) && v is T ? (T)v : default(T);
        }

        public Color GetColor(string name) { return Get<Color>(name); }
        public void SetColor(string name, Color value) { m_properties[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetFloat(string name, float value) { m_properties[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name); }
        public void SetTexture(string name, Texture value) { m_properties[name] = value; }
        public Vector2 GetTextureScale(string name) { object v; return m_properties.TryGetValue(name + "_ST", out v) ? (Vector2)v : new Vector2(1, 1); }
        public void SetTextureScale(string name, Vector2 scale) { m_properties[name + "_ST"] = scale; }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        Color[] m_pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_pixels = Enumerable.Repeat(Color.white, width * height).ToArray();
        }

        /// <summary>
        /// The format and mipmap arguments are ignored here: pixels are kept as Color values with
        /// no mip levels, while Unity stores them in the requested format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        /// <summary>Unity clamps the coordinates into the texture.</summary>
        int Index(int x, int y) { return Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1); }

        public void SetPixel(int x, int y, Color color) { m_pixels[Index(x, y)] = color; }
        public Color GetPixel(int x, int y) { return m_pixels[Index(x, y)]; }
        /// <summary>
        /// Apply does nothing in this stub because SetPixel already writes the stored array. In
        /// Unity, pixel changes reach the GPU only when Apply is called.
        /// </summary>
        public void Apply() { }

        internal override Object CloneObject()
        {
            var copy = (Texture2D)base.CloneObject();
            copy.m_pixels = (Color[])m_pixels.Clone();
            return copy;
        }
    }

    public class Sprite : Object { }

    public class Font : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public class Renderer : Component
    {
        Material m_material;
        bool m_ownMaterial;
        public bool enabled = true;

        public Material sharedMaterial
        {
            get { return m_material; }
            set { m_material = value; m_ownMaterial = false; }
        }

        /// <summary>The object's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!m_ownMaterial && m_material != null)
                {
                    m_material = new Material(m_material) { name = m_material.name + " (Instance)" };
                    m_ownMaterial = true;
                }
                return m_material;
            }
            set { m_material = value; m_ownMaterial = true; }
        }

        internal override void OnCloned() { m_ownMaterial = false; }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class MeshFilter : Component { }

    public class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[2];

        public Vector3 GetPosition(int index) { return m_positions[index]; }
        public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
        public void SetVertexCount(int count) { Array.Resize(ref m_positions, count); }
        public int positionCount { get { return m_positions.Length; } set { SetVertexCount(value); } }
        public float startWidth, endWidth;
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }

        internal override void OnCloned() { base.OnCloned(); m_positions = (Vector3[])m_positions.Clone(); }
    }

    public class Light : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                return Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float x = (2 * position.x / Screen.width - 1) * tan * aspect;
            float y = (2 * position.y / Screen.height - 1) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }

    public static class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture)
        {
            Engine.Drawn.Add(new Engine.Drawing { Texture = texture, Rect = screenRect, Color = GUI.color });
        }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class GUIContent
    {
        public string text;
        public Texture image;

        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }

        public static GUIContent none { get { return new GUIContent(""); } }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public Font font;
        public int fontSize;
        public TextAnchor alignment;
        public bool wordWrap;
        public GUIStyleState normal = new GUIStyleState();

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            font = other.font;
            fontSize = other.fontSize;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
            normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
        }

        int Size { get { return fontSize > 0 ? fontSize : 13; } }

        /// <summary>A line is a third taller than the font size.</summary>
        public float lineHeight { get { return (float)Math.Round(Size * 4f / 3f); } }

        /// <summary>Each character is half the font size wide.</summary>
        public Vector2 CalcSize(GUIContent content)
        {
            string text = content.text ?? "";
            return new Vector2(text.Length * Size / 2f, lineHeight * Math.Max(1, text.Split('\n').Length));
        }

        public float CalcHeight(GUIContent content, float width)
        {
            if (!wordWrap || width <= 0) return CalcSize(content).y;
            int lines = 0;
            foreach (string line in (content.text ?? "").Split('\n'))
                lines += Math.Max(1, (int)Math.Ceiling(line.Length * Size / 2f / width));
            return lines * lineHeight;
        }
    }

    public class GUISkin : Object
    {
        public GUIStyle box = new GUIStyle();
        public GUIStyle label = new GUIStyle();
    }

    public enum EventType { Repaint }

    /// <summary>The GUI event being handled: the stand-in runs one OnGUI pass a frame, a repaint.</summary>
    public class Event
    {
        public EventType type = EventType.Repaint;
        public static Event current { get; } = new Event();
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;
        public static GUISkin skin = new GUISkin();

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Engine.Drawn.Add(new Engine.Drawing { Text = text, Rect = position, Color = style.normal.textColor * color, FontSize = style.fontSize });
        }
        public static void Label(Rect position, string text) { Label(position, text, skin.label); }

        public static void DrawTexture(Rect position, Texture image) { Graphics.DrawTexture(position, image); }
        /// <summary>
        /// The scale mode, and the alpha blend below, are ignored here, so the whole rect is
        /// recorded. Unity uses them to fit the image into the rect and to blend it.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Graphics.DrawTexture(position, image); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { Graphics.DrawTexture(position, image); }

        public static void Box(Rect position, GUIContent content)
        {
            Graphics.DrawTexture(position, skin.box.normal.background);
            if (!string.IsNullOrEmpty(content.text)) Label(position, content.text, skin.box);
        }
    }
}

/// <summary>Stand-in for the standard assets' blur image effect: it keeps its settings and draws
/// nothing.</summary>
public class BlurEffect : UnityEngine.MonoBehaviour
{
    public int iterations = 3;
    public float blurSpread = 0.6f;
}
