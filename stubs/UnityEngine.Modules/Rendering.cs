// Stand-in for Unity's rendering module: cameras, lights, renderers, materials, shaders, textures and meshes as value holders; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }
    public enum LightType { Spot, Directional, Point, Area }
    public enum LightShadows { None, Hard, Soft }
    public enum LineAlignment { View, TransformZ }

    public class Camera : Behaviour
    {
        float? customAspect;
        Matrix4x4? customProjection;

        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public float[] layerCullDistances = new float[32];
        public bool useOcclusionCulling = true;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
        public RenderTexture targetTexture;
        public int targetDisplay;
        // Viewport rectangle in 0..1 of the target (screen or render texture).
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
        }
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        public float aspect
        {
            get => customAspect ?? (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f);
            set => customAspect = value;
        }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (customProjection.HasValue) return customProjection.Value;
                float t = nearClipPlane * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), r = t * aspect;
                return Matrix4x4.Frustum(-r, r, -t, t, nearClipPlane, farClipPlane);
            }
            set => customProjection = value;
        }
        public void ResetProjectionMatrix() => customProjection = null;

        // A screen pixel to a world ray through the projection (view space looks down -z, as Unity's).
        public Ray ScreenPointToRay(Vector3 position)
        {
            var px = pixelRect;
            float nx = (position.x - px.x) / px.width * 2f - 1f, ny = (position.y - px.y) / px.height * 2f - 1f;
            var p = projectionMatrix;
            var dir = transform.rotation * new Vector3((nx + p.m02) / p.m00, (ny + p.m12) / p.m11, 1f);
            return new Ray(transform.position + dir * nearClipPlane, dir);
        }
    }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = Color.white;
        public float intensity = 1f;
        public float range = 10f;
        public float spotAngle = 30f;
        public LightShadows shadows;
        public int cullingMask = -1;
    }

    public sealed class MaterialPropertyBlock
    {
        readonly Dictionary<int, object> values = new Dictionary<int, object>();
        public void Clear() => values.Clear();
        public void SetFloat(string name, float value) => values[Shader.PropertyToID(name)] = value;
        public float GetFloat(string name) => values.TryGetValue(Shader.PropertyToID(name), out var v) && v is float f ? f : 0f;
        public void SetColor(string name, Color value) => values[Shader.PropertyToID(name)] = value;
        public Color GetColor(string name) => values.TryGetValue(Shader.PropertyToID(name), out var v) && v is Color c ? c : default;
        public void SetTexture(string name, Texture value) => values[Shader.PropertyToID(name)] = value;
        internal void CopyFrom(MaterialPropertyBlock other) { values.Clear(); foreach (var kv in other.values) values[kv.Key] = kv.Value; }
    }

    public class Renderer : Component
    {
        readonly MaterialPropertyBlock block = new MaterialPropertyBlock();
        [SerializeField] Material[] shared = new Material[0];
        bool instanced;

        public bool enabled = true;
        public Material[] sharedMaterials { get => (Material[])shared.Clone(); set { shared = value ?? new Material[0]; instanced = false; } }
        // As in Unity, reading material(s) gives this renderer its own copies of its shared materials.
        public Material[] materials
        {
            get
            {
                if (!instanced)
                    for (int i = 0; i < shared.Length; i++)
                        if (shared[i] != null) shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
                instanced = true;
                return (Material[])shared.Clone();
            }
        }
        public Material material
        {
            get => shared.Length > 0 ? materials[0] : null;
            set { shared = new[] { value }; instanced = true; }
        }
        /// <summary>
        /// Every renderer but MeshRenderer gets a zero-size box at its transform's position here,
        /// while in Unity the bounds of a SkinnedMeshRenderer or LineRenderer enclose its skinned
        /// mesh or its line points.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public void GetPropertyBlock(MaterialPropertyBlock dest) => dest.CopyFrom(block);
        public void SetPropertyBlock(MaterialPropertyBlock properties) { if (properties == null) block.Clear(); else block.CopyFrom(properties); }
    }

    public class MeshRenderer : Renderer
    {
        // World-space box around the mesh of the MeshFilter beside it.
        public override Bounds bounds
        {
            get
            {
                var mesh = GetComponent<MeshFilter>()?.sharedMesh;
                if (mesh == null) return base.bounds;
                var m = mesh.bounds;
                var b = new Bounds(transform.TransformPoint(m.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(m.center + Vector3.Scale(m.extents, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
                return b;
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer { public Bounds localBounds { get; set; } }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] points = new Vector3[0];
        public LineAlignment alignment;
        public float startWidth = 1f;
        public float endWidth = 1f;
        public int positionCount { get => points.Length; set => System.Array.Resize(ref points, value); }
        public void SetPositions(Vector3[] positions) => System.Array.Copy(positions, points, System.Math.Min(positions.Length, points.Length));
        public Vector3 GetPosition(int index) => points[index];
    }

    public class Material : Object
    {
        readonly Dictionary<int, object> values = new Dictionary<int, object>();
        readonly HashSet<string> keywords = new HashSet<string>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            foreach (var kv in source.values) values[kv.Key] = kv.Value;
            keywords.UnionWith(source.keywords);
        }

        public Shader shader;
        public int renderQueue = -1;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Vector2 mainTextureScale { get => values.TryGetValue(Shader.PropertyToID("_MainTex_ST"), out var v) ? (Vector2)v : Vector2.one; set => values[Shader.PropertyToID("_MainTex_ST")] = value; }

        // No shader source to read, so a material has the properties that were given values.
        public Vector2 mainTextureOffset { get => values.TryGetValue(Shader.PropertyToID("_MainTex_Offset"), out var v) ? (Vector2)v : Vector2.zero; set => values[Shader.PropertyToID("_MainTex_Offset")] = value; }
        public bool HasProperty(string name) => values.ContainsKey(Shader.PropertyToID(name));
        public void SetFloat(string name, float value) => values[Shader.PropertyToID(name)] = value;
        public void SetColor(string name, Color value) => values[Shader.PropertyToID(name)] = value;
        public Color GetColor(string name) => values.TryGetValue(Shader.PropertyToID(name), out var v) && v is Color c ? c : default;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<int, float> globalFloats = new Dictionary<int, float>();

        /// <summary>
        /// Any name gives a new Shader here, so the result is never null, while Unity's Shader.Find
        /// returns null when no shader has that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };

        public static int PropertyToID(string name)
        {
            lock (ids) { if (!ids.TryGetValue(name, out var id)) ids[name] = id = ids.Count + 1; return id; }
        }
        public static void SetGlobalFloat(string name, float value) => globalFloats[PropertyToID(name)] = value;
        public static float GetGlobalFloat(string name) => globalFloats.TryGetValue(PropertyToID(name), out var v) ? v : 0f;
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Takes the size from a PNG or JPEG header; the pixels are not decoded.
        internal bool ReadSize(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
                return true;
            }
            for (int i = 2; data[0] == 0xFF && data[1] == 0xD8 && i + 8 < data.Length && data[i] == 0xFF; i += 2 + (data[i + 2] << 8 | data[i + 3]))
            {
                int marker = data[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = data[i + 5] << 8 | data[i + 6];
                    width = data[i + 7] << 8 | data[i + 8];
                    return true;
                }
            }
            return false;
        }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is ignored in this stub, while Unity keeps it as the texture's depth
        /// buffer bits.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        /// <summary>
        /// Has an empty body here, while Unity's Release frees the texture's GPU resources and
        /// leaves the object usable.
        /// </summary>
        public void Release() { }
    }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public static class QualitySettings
    {
        public static float shadowDistance { get; set; } = 150f;
        public static int shadowCascades { get; set; } = 4;
        public static float shadowCascade2Split { get; set; } = 1f / 3f;
        public static Vector3 shadowCascade4Split { get; set; } = new Vector3(0.0667f, 0.2f, 0.467f);
        public static int vSyncCount { get; set; } = 1;
    }

    public class Display
    {
        // The station's monitors: the host sets them
        public static Display[] displays { get; set; } = { new Display() };
        public bool active { get; private set; }
        public void Activate() => active = true;
    }
}
