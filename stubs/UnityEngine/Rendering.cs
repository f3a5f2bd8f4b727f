// Stand-in for the Unity engine's textures, materials, renderers and cameras. A Texture2D holds real
// pixels and writes and reads real PNG files; a Material holds named colours, textures and floats;
// a Renderer's bounds follow its transform (a unit mesh). Nothing is drawn: rendering a camera
// into a texture fills it with the camera's background colour.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Texture : Object
    {
        protected Color[] m_Pixels;
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }

        internal Color[] Pixels { get { return m_Pixels; } }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            m_Pixels = Enumerable.Repeat(Color.white, width * height).ToArray();
        }

        internal Texture2D Copy()
        {
            var copy = new Texture2D(width, height, format, false) { name = name };
            Array.Copy(m_Pixels, copy.m_Pixels, m_Pixels.Length);
            return copy;
        }

        public Color GetPixel(int x, int y)
        {
            // Coordinates outside the texture are always clamped to the edge, whatever wrapMode
            // says; in Unity, Repeat wraps them. GetPixelBilinear and GetPixels also read through
            // here and clamp the same way.
            return m_Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        }

        /// <summary>Bilinear sample at uv in [0,1].</summary>
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
            float fx = x - x0, fy = y - y0;
            Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
            Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
            return Color.Lerp(bottom, top, fy);
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color;
        }

        public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = GetPixel(x + i, y + j);
            return block;
        }

        public void SetPixels(Color[] colors) { Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length)); }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }

        /// <summary>
        /// Both overloads do nothing, unlike Unity, which uploads the pixels to the GPU. Here the
        /// pixel array is the only copy, so writes are visible at once.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }

        /// <summary>Copies from the active RenderTexture.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = false)
        {
            RenderTexture active = RenderTexture.active;
            // With no active RenderTexture this stub returns and leaves the pixels as they were.
            // Unity would read from the screen instead.
            if (active == null) return;
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                {
                    int sx = (int)source.x + i, sy = (int)source.y + j;
                    if (sx < active.width && sy < active.height) SetPixel(destX + i, destY + j, active.Pixels[sy * active.width + sx]);
                }
        }

        /// <summary>A real PNG: 8-bit RGBA, rows from the top.</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = m_Pixels[y * width + x];
                    foreach (float channel in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Mathf.RoundToInt(Mathf.Clamp01(channel) * 255f));
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            WriteBigEndian(header, 0, width);
            WriteBigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            var compressed = new MemoryStream();
            using (var z = new ZLibStream(compressed, CompressionLevel.Optimal, true)) raw.WriteTo(z);
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>Reads a PNG (8-bit RGB or RGBA, any row filter) into this texture.</summary>
        public bool LoadImage(byte[] data)
        {
            // Unity also reads JPG. This stub only reads 8-bit PNG. The signature check skips the
            // first byte, chunk CRCs are not checked, interlacing is not handled, and any colour
            // type other than 2 is read as four channels. The texture's format is left unchanged.
            if (data == null || data.Length < 8 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            int w = 0, h = 0, colourType = 6;
            var idat = new MemoryStream();
            for (int pos = 8; pos + 8 <= data.Length;)
            {
                int length = ReadBigEndian(data, pos);
                string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                if (type == "IHDR") { w = ReadBigEndian(data, pos + 8); h = ReadBigEndian(data, pos + 12); colourType = data[pos + 17]; }
                else if (type == "IDAT") idat.Write(data, pos + 8, length);
                pos += 12 + length;
            }
            int channels = colourType == 2 ? 3 : 4, stride = w * channels;
            idat.Position = 0;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
            byte[] bytes = raw.ToArray();
            var previous = new byte[stride];
            width = w;
            height = h;
            m_Pixels = new Color[w * h];
            for (int row = 0; row < h; row++)
            {
                int filter = bytes[row * (stride + 1)];
                var line = new byte[stride];
                Array.Copy(bytes, row * (stride + 1) + 1, line, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int left = i >= channels ? line[i - channels] : 0, up = previous[i], upLeft = i >= channels ? previous[i - channels] : 0;
                    int predictor = filter == 1 ? left : filter == 2 ? up : filter == 3 ? (left + up) / 2 : filter == 4 ? Paeth(left, up, upLeft) : 0;
                    line[i] = (byte)(line[i] + predictor);
                }
                for (int x = 0; x < w; x++)
                {
                    int o = x * channels;
                    m_Pixels[(h - 1 - row) * w + x] = new Color(line[o] / 255f, line[o + 1] / 255f, line[o + 2] / 255f, channels == 4 ? line[o + 3] / 255f : 1f);
                }
                previous = line;
            }
            return true;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }

        static void WriteBigEndian(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24); buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8); buffer[offset + 3] = (byte)value;
        }

        static int ReadBigEndian(byte[] buffer, int offset)
        {
            return (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
        }

        static void WriteChunk(Stream png, string type, byte[] body)
        {
            var length = new byte[4];
            WriteBigEndian(length, 0, body.Length);
            png.Write(length, 0, 4);
            byte[] typeAndBody = System.Text.Encoding.ASCII.GetBytes(type).Concat(body).ToArray();
            png.Write(typeAndBody, 0, typeAndBody.Length);
            var crc = new byte[4];
            WriteBigEndian(crc, 0, (int)Crc32(typeAndBody));
            png.Write(crc, 0, 4);
        }

        static uint Crc32(byte[] bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            this.width = width;
            this.height = height;
            m_Pixels = new Color[width * height];
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            // Unlike Unity, this stub never reuses a pooled texture: each call gives a new
            // texture. ReleaseTemporary does nothing.
            return new RenderTexture(width, height, depthBuffer, format);
        }

        public static void ReleaseTemporary(RenderTexture temp) { }

        internal void Fill(Color color) { for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = color; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        /// <summary>A copy of the source material; the properties are its own from then on.</summary>
        public Material(Material source)
        {
            name = source.name;
            foreach (var p in source.m_Properties) m_Properties[p.Key] = p.Value;
        }

        /// <summary>A material that declares these properties, as its shader would.</summary>
        public Material(string name, params string[] properties)
        {
            this.name = name;
            foreach (string property in properties) m_Properties[property] = null;
        }

        public bool HasProperty(string propertyName) { return m_Properties.ContainsKey(propertyName); }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetColor(string propertyName, Color value) { m_Properties[propertyName] = value; }
        public Color GetColor(string propertyName) { object v; return m_Properties.TryGetValue(propertyName, out v) && v is Color c ? c : Color.white; }
        public void SetTexture(string propertyName, Texture value) { m_Properties[propertyName] = value; }
        public Texture GetTexture(string propertyName) { object v; return m_Properties.TryGetValue(propertyName, out v) ? v as Texture : null; }
    }

    public class Renderer : Component
    {
        [SerializeField] Material m_SharedMaterial;
        [SerializeField] bool m_Enabled = true;
        bool m_OwnsMaterial;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get; set; }
        public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }

        public Material sharedMaterial { get { return m_SharedMaterial; } set { m_SharedMaterial = value; m_OwnsMaterial = false; } }

        /// <summary>The renderer's own copy of its material, made on first use, as Unity does.</summary>
        public Material material
        {
            get
            {
                if (m_SharedMaterial != null && !m_OwnsMaterial)
                {
                    m_SharedMaterial = new Material(m_SharedMaterial);
                    m_OwnsMaterial = true;
                }
                return m_SharedMaterial;
            }
            set { m_SharedMaterial = value; m_OwnsMaterial = true; }
        }

        public Material[] materials { get { return material == null ? new Material[0] : new[] { material }; } }

        /// <summary>A unit mesh centred on the transform: the box is the transform's scale.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> m_Positions = new List<Vector3>();

        public bool useWorldSpace { get; set; } = true;

        public void SetVertexCount(int count)
        {
            while (m_Positions.Count < count) m_Positions.Add(Vector3.zero);
            if (m_Positions.Count > count) m_Positions.RemoveRange(count, m_Positions.Count - count);
        }

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity returns null when no enabled camera is tagged MainCamera. This stub falls back to
        /// the first enabled camera it finds.
        /// </summary>
        public static Camera main { get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera") ?? allCameras.FirstOrDefault(); } }
        public static Camera[] allCameras { get { return FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray(); } }

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.SolidColor;
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        /// <summary>
        /// The setter ignores its value, unlike Unity, where setting aspect overrides the one
        /// worked out from the pixel size.
        /// </summary>
        public float aspect { get { return (float)pixelWidth / pixelHeight; } set { } }

        /// <summary>Orthographic projection: screen pixels to world units, z being the distance from the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The mapping is always orthographic, even when orthographic is false. Unity projects
            // through a perspective camera in that case. ScreenPointToRay below likewise always
            // points along transform.forward.
            float x = (position.x / pixelWidth - 0.5f) * 2f * orthographicSize * aspect;
            float y = (position.y / pixelHeight - 0.5f) * 2f * orthographicSize;
            return transform.position + transform.rotation * new Vector3(x, y, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / (2f * orthographicSize * aspect) + 0.5f) * pixelWidth, (local.y / (2f * orthographicSize) + 0.5f) * pixelHeight, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
        }

        /// <summary>The renderer's part is plain: the target is cleared to the background colour.</summary>
        public void Render()
        {
            if (targetTexture != null && clearFlags == CameraClearFlags.SolidColor) targetTexture.Fill(backgroundColor);
        }
    }
}
