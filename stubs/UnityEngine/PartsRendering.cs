// Part of the Unity engine stand-in (plain parts, rendering): renderers, materials, textures,
// sprites, meshes, lines, the camera, screen and device facts. Nothing is drawn; every part keeps
// the values it is given so the game (and tests) can read them back.
using System;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format = TextureFormat.RGBA32;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { this.format = format; }

        // There is no screen to read: the texture stays blank.
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;

        public Material() { }
        public Material(Material source)
        {
            name = source.name; color = source.color;
            mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class Renderer : Component
    {
        Material shared = new Material();
        bool own;

        public Material sharedMaterial { get { return shared; } set { shared = value; own = false; } }

        // As in the engine, reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                if (!own && shared != null) { shared = new Material(shared); own = true; }
                return shared;
            }
            set { shared = value; own = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, Math.Max(0, value)); }
        }
        public int numPositions { get { return positionCount; } set { positionCount = value; } }

        /// <summary>
        /// An index past the end grows the array here, unlike Unity, which rejects it; a negative
        /// index still throws.
        /// </summary>
        public void SetPosition(int index, Vector3 position)
        {
            if (index >= positions.Length) positionCount = index + 1;
            positions[index] = position;
        }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        public Vector4[] tangents = new Vector4[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];
        public Vector2[] uv = new Vector2[0];

        public void Clear()
        {
            vertices = new Vector3[0]; normals = new Vector3[0]; tangents = new Vector4[0];
            triangles = new int[0]; colors = new Color[0]; uv = new Vector2[0];
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Camera : Behaviour
    {
        // The active object tagged "MainCamera", if it has a Camera.
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        // No projection is modelled: the ray starts at the camera and looks where it looks.
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, transform.forward); }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogDensity = 0.01f;
    }

    public static class QualitySettings
    {
        static int level;
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = index; }
    }

    /// <summary>
    /// Plain fields, so tests can set the size, unlike Unity, where width and height are read-only.
    /// </summary>
    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    // Facts about a made-up phone; settable so tests can pick another device.
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier = "standin0device0000000000000000001";
        public static string deviceModel = "Stand-in Phone";
        public static string deviceType = "Handheld";
        public static string deviceName = "stand-in";
        public static int systemMemorySize = 2048;
        public static string graphicsDeviceName = "Stand-in GPU";
        public static string graphicsDeviceType = "OpenGLES3";
        public static string graphicsDeviceVendor = "Stand-in";
        public static bool graphicsMultiThreaded = false;
        public static int graphicsShaderLevel = 30;
        public static int processorCount = 4;
        public static string processorType = "ARMv7";
        public static int maxTextureSize = 4096;
        public static bool supportsShadows = true;
        public static int graphicsMemorySize = 512;
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
