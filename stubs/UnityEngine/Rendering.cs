// Stand-in for the engine's rendering, kept as state only: renderers, materials, textures, sprites, cameras, particles, terrain.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time = 0.1f;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Material(string name) { this.name = name; }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class Camera : Behaviour { }

    public class ParticleSystem : Component
    {
        internal bool emitting = true;

        public EmissionModule emission => new EmissionModule { system = this };

        /// <summary>Writes through to its particle system.</summary>
        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }
    }

    public struct Particle
    {
        public Vector3 position;
    }

    public class ParticleEmitter : Component
    {
        public Particle[] particles = new Particle[0];
    }

    public class TerrainData : Object
    {
        float[,] heights = new float[0, 0];

        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            var block = new float[height, width];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++) block[y, x] = heights[yBase + y, xBase + x];
            return block;
        }

        public void SetHeights(int xBase, int yBase, float[,] block)
        {
            for (int y = 0; y < block.GetLength(0); y++)
                for (int x = 0; x < block.GetLength(1); x++) heights[yBase + y, xBase + x] = block[y, x];
        }
    }

    public class Terrain : Behaviour
    {
        public static Terrain activeTerrain;
        public TerrainData terrainData = new TerrainData();
    }

    public static class GUI
    {
        public static Color color;
        public static Matrix4x4 matrix;
        public static readonly GUISkin skin = new GUISkin();

        internal static void BeginFrame()
        {
            color = Color.white;
            matrix = Matrix4x4.identity;
        }

        static string Turned => matrix.angle == 0 ? "" : $" turned {matrix.angle:0}";

        public static void Label(Rect position, string text) => Loop.guiNow.Add($"label \"{text}\" at {position.x:0},{position.y:0}");
        public static void DrawTexture(Rect position, Texture image) =>
            Loop.guiNow.Add($"texture {image.name} at {position.x:0},{position.y:0}{Turned}");
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) =>
            Loop.guiNow.Add($"texture {image.name} at {position.x:0},{position.y:0}{Turned} from {texCoords.y:0.00}");
    }

    public class GUISkin
    {
        public readonly GUIStyle label = new GUIStyle();
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, MiddleCenter }

    public static class GUILayout
    {
        public static void Label(string text) => Loop.guiNow.Add($"label \"{text}\"");

        /// <summary>True on the frame after the host clicked this text.</summary>
        public static bool Button(string text)
        {
            Loop.guiNow.Add($"button \"{text}\"");
            return Loop.clicksNow.Contains(text);
        }

        /// <summary>
        /// No layout happens here; Unity places the controls between these calls in a row.
        /// </summary>
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// The pivot is ignored and only the angle is added up; Unity rotates GUI.matrix around the
        /// pivot point.
        /// </summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) => GUI.matrix.angle += angle;
    }
}
