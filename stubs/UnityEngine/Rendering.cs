// Stands in for the Unity engine's rendering types (Camera, Renderer, Material, Shader, Texture,
// Mesh, GUIText, GUITexture, Gizmos, LayerMask): they keep the state they are given and draw nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public int pixelWidth
        {
            get { return (int)(Screen.width * rect.width); }
        }

        public int pixelHeight
        {
            get { return (int)(Screen.height * rect.height); }
        }

        public float aspect
        {
            get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; }
        }

        /// <summary>
        /// When no camera carries the MainCamera tag this falls back to the first camera found,
        /// unlike Unity, which then returns null.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera[] cameras = allCameras;
                return cameras.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cameras.FirstOrDefault();
            }
        }

        public static Camera[] allCameras
        {
            get { return Object.FindObjectsOfType<Camera>(); }
        }

        public static int allCamerasCount
        {
            get { return allCameras.Length; }
        }

        /// <summary>Maps a point in view space (x, y in 0..1, z the distance) into the world.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            float height;
            float width;
            if (orthographic)
            {
                height = orthographicSize * 2f;
            }
            else
            {
                height = 2f * position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            }
            width = height * aspect;
            return t.position + t.forward * position.z + t.right * ((position.x - 0.5f) * width) + t.up * ((position.y - 0.5f) * height);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = t.InverseTransformDirection(position - t.position);
            float height = orthographic ? orthographicSize * 2f : 2f * local.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float width = height * aspect;
            if (height == 0f)
            {
                return new Vector3(0.5f, 0.5f, local.z);
            }
            return new Vector3(local.x / width + 0.5f, local.y / height + 0.5f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Mathf.Max(1, pixelWidth), position.y / Mathf.Max(1, pixelHeight), position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        }

        /// <summary>
        /// The ray here starts at the camera's position, unlike Unity, which starts it on the near
        /// clip plane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
            return new Ray(transform.position, far - transform.position);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
            return new Ray(transform.position, far - transform.position);
        }
    }

    public class Renderer : Component
    {
        private Material[] _materials = new[] { new Material((Shader)null) };
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>
        /// isVisible only checks enabled and activeInHierarchy, unlike Unity, which reports whether
        /// any camera actually sees the renderer.
        /// </summary>
        public bool isVisible
        {
            get { return _enabled && gameObject.activeInHierarchy; }
        }

        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; }
        public Bounds bounds
        {
            get { return new Bounds(transform.position, transform.lossyScale); }
        }

        /// <summary>
        /// material and sharedMaterial return the same instance here, and materials and
        /// sharedMaterials the same array, unlike Unity, whose material getter makes a copy for
        /// this renderer on first access, so a change here also shows through sharedMaterial.
        /// </summary>
        public Material material
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set
            {
                if (_materials.Length == 0)
                {
                    _materials = new Material[1];
                }
                _materials[0] = value;
            }
        }

        public Material sharedMaterial
        {
            get { return material; }
            set { material = value; }
        }

        public Material[] materials
        {
            get { return _materials; }
            set { _materials = value; }
        }

        public Material[] sharedMaterials
        {
            get { return _materials; }
            set { _materials = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public class LineRenderer : Renderer
    {
        private readonly Dictionary<int, Vector3> _positions = new Dictionary<int, Vector3>();

        public void SetPosition(int index, Vector3 position)
        {
            _positions[index] = position;
        }

        /// <summary>
        /// SetVertexCount, SetWidth and SetColors ignore their arguments, and the positions that
        /// SetPosition stores are never read.
        /// </summary>
        public void SetVertexCount(int count)
        {
        }

        public void SetWidth(float start, float end)
        {
        }

        public void SetColors(Color start, Color end)
        {
        }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Find creates and caches a shader for any name, so it never returns null, unlike Unity,
        /// which returns null when no shader has that name.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (!_shaders.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                _shaders[name] = shader;
            }
            return shader;
        }

        public int renderQueue { get; set; } = 2000;

        public static int PropertyToID(string name)
        {
            return name.GetHashCode();
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();
        private Shader _shader;
        private int _renderQueue = -1;

        public Material(Shader shader)
        {
            _shader = shader;
            name = shader == null ? "Default-Material" : shader.name;
        }

        public Material(Material source)
        {
            _shader = source._shader;
            _renderQueue = source._renderQueue;
            name = source.name;
            foreach (KeyValuePair<string, object> p in source._properties)
            {
                _properties[p.Key] = p.Value;
            }
        }

        public Shader shader
        {
            get { return _shader; }
            set { _shader = value; }
        }

        public int renderQueue
        {
            get { return _renderQueue >= 0 ? _renderQueue : _shader == null ? 2000 : _shader.renderQueue; }
            set { _renderQueue = value; }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return Get("_MainTex_Scale", Vector2.one); }
            set { SetTextureScale("_MainTex", value); }
        }

        private T Get<T>(string key, T defaultValue)
        {
            object value;
            return _properties.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        /// <summary>
        /// HasProperty is true for any name already set plus three fixed names, whatever the
        /// shader, unlike Unity, which asks the material's shader.
        /// </summary>
        public bool HasProperty(string propertyName)
        {
            return _properties.ContainsKey(propertyName) || propertyName == "_Color" || propertyName == "_MainTex" || propertyName == "_TintColor";
        }

        public void SetColor(string propertyName, Color color)
        {
            _properties[propertyName] = color;
        }

        public Color GetColor(string propertyName)
        {
            return Get(propertyName, Color.white);
        }

        public void SetFloat(string propertyName, float value)
        {
            _properties[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            return Get(propertyName, 0f);
        }

        public void SetInt(string propertyName, int value)
        {
            _properties[propertyName] = value;
        }

        public void SetVector(string propertyName, Vector4 value)
        {
            _properties[propertyName] = value;
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            _properties[propertyName] = texture;
        }

        public Texture GetTexture(string propertyName)
        {
            return Get<Texture>(propertyName, null);
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            _properties[propertyName + "_Offset"] = offset;
        }

        public Vector2 GetTextureOffset(string propertyName)
        {
            return Get(propertyName + "_Offset", Vector2.zero);
        }

        public void SetTextureScale(string propertyName, Vector2 scale)
        {
            _properties[propertyName + "_Scale"] = scale;
        }

        public Vector2 GetTextureScale(string propertyName)
        {
            return Get(propertyName + "_Scale", Vector2.one);
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        private byte[] _data = new byte[0];

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
        {
        }

        /// <summary>
        /// LoadImage keeps the bytes without decoding them and leaves width and height unchanged,
        /// and EncodeToPNG returns those same bytes; SetPixel is ignored and GetPixel always gives
        /// Color.clear, unlike Unity, which decodes, resizes and stores real pixels.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            _data = data ?? new byte[0];
            return true;
        }

        public byte[] EncodeToPNG()
        {
            return _data;
        }

        public void Apply()
        {
        }

        public void SetPixel(int x, int y, Color color)
        {
        }

        public Color GetPixel(int x, int y)
        {
            return Color.clear;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public Color[] colors { get; set; } = new Color[0];
        public Vector3[] normals { get; set; } = new Vector3[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            triangles = new int[0];
            colors = new Color[0];
            normals = new Vector3[0];
        }

        /// <summary>
        /// RecalculateBounds and RecalculateNormals leave the mesh unchanged, unlike Unity, which
        /// computes them from the vertices.
        /// </summary>
        public void RecalculateBounds()
        {
        }

        public void RecalculateNormals()
        {
        }
    }

    public class MeshFilter : Component
    {
        private Mesh _mesh;

        /// <summary>As in Unity: reading it with no mesh assigned creates and assigns an empty one.</summary>
        public Mesh mesh
        {
            get { return _mesh ?? (_mesh = new Mesh()); }
            set { _mesh = value; }
        }

        /// <summary>
        /// mesh and sharedMesh share one instance here, unlike Unity, whose mesh getter copies an
        /// assigned shared mesh on its first read.
        /// </summary>
        public Mesh sharedMesh
        {
            get { return _mesh; }
            set { _mesh = value; }
        }
    }

    public class GUIElement : Behaviour
    {
    }

    public class GUIText : GUIElement
    {
        public string text { get; set; }
        public Color color { get; set; }
        public TextAnchor anchor { get; set; }
        public FontStyle fontStyle { get; set; }
        public int fontSize { get; set; }
        public Vector2 pixelOffset { get; set; }
        public Material material { get; set; }
    }

    public class GUITexture : GUIElement
    {
        public Texture texture { get; set; }
        public Rect pixelInset { get; set; }
        public Color color { get; set; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }

    public struct LayerMask
    {
        private static readonly List<string> _layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", string.Empty, "Water", "UI" };
        private int _mask;

        public int value
        {
            get { return _mask; }
            set { _mask = value; }
        }

        /// <summary>Gives each layer name the code asks for a number of its own, as the project's layer settings would.</summary>
        public static int NameToLayer(string layerName)
        {
            int index = _layers.IndexOf(layerName);
            if (index < 0)
            {
                // A name not yet held is added until 32 names exist and only then gives -1, unlike
                // Unity, which gives -1 for any layer not defined in the project.
                if (_layers.Count >= 32)
                {
                    return -1;
                }
                _layers.Add(layerName);
                index = _layers.Count - 1;
            }
            return index;
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < _layers.Count ? _layers[layer] : string.Empty;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask._mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask._mask = intVal;
            return mask;
        }
    }

    public class Font : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
    }
}
