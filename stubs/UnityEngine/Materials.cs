// Stand-in for UnityEngine.Material, Shader and the textures (the Unity engine is not available here): plain holders of what is set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        RGB565 = 4,
        ARGB4444 = 5,
        Default = 7
    }

    // Shader.Find answers a shader of every name (the same object for the same name); globals are kept by name.
    public sealed class Shader : Object
    {
        private static Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();
        private static Dictionary<string, float> sGlobalFloats = new Dictionary<string, float>();
        private static Dictionary<string, Color> sGlobalColors = new Dictionary<string, Color>();
        private static Dictionary<string, Vector4> sGlobalVectors = new Dictionary<string, Vector4>();

        public int maximumLOD = -1;

        public Shader()
        {
        }

        public bool isSupported
        {
            get { return true; }
        }

        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            Shader shader;
            if (!sShaders.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader();
                shader.name = name;
                sShaders[name] = shader;
            }
            return shader;
        }

        // Forgets the global values (for the engine's reset).
        internal static void Reset()
        {
            sGlobalFloats.Clear();
            sGlobalColors.Clear();
            sGlobalVectors.Clear();
        }

        public static void SetGlobalFloat(string propertyName, float value)
        {
            sGlobalFloats[propertyName] = value;
        }

        public static float GetGlobalFloat(string propertyName)
        {
            float value;
            return sGlobalFloats.TryGetValue(propertyName, out value) ? value : 0f;
        }

        public static void SetGlobalColor(string propertyName, Color value)
        {
            sGlobalColors[propertyName] = value;
        }

        public static Color GetGlobalColor(string propertyName)
        {
            Color value;
            return sGlobalColors.TryGetValue(propertyName, out value) ? value : new Color(0f, 0f, 0f, 0f);
        }

        public static void SetGlobalVector(string propertyName, Vector4 value)
        {
            sGlobalVectors[propertyName] = value;
        }

        public static Vector4 GetGlobalVector(string propertyName)
        {
            Vector4 value;
            return sGlobalVectors.TryGetValue(propertyName, out value) ? value : Vector4.zero;
        }
    }

    public class Material : Object
    {
        private Shader mShader;
        private int mRenderQueue = -1;
        private Dictionary<string, Color> mColors = new Dictionary<string, Color>();
        private Dictionary<string, float> mFloats = new Dictionary<string, float>();
        private Dictionary<string, Vector4> mVectors = new Dictionary<string, Vector4>();
        private Dictionary<string, Matrix4x4> mMatrices = new Dictionary<string, Matrix4x4>();
        private Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();
        private Dictionary<string, Vector2> mOffsets = new Dictionary<string, Vector2>();
        private Dictionary<string, Vector2> mScales = new Dictionary<string, Vector2>();

        public Material()
        {
        }

        public Material(Shader shader)
        {
            mShader = shader;
            if (shader != null)
            {
                name = shader.name;
            }
        }

        public Material(Material source)
        {
            if (source == null)
            {
                return;
            }
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader
        {
            get { return mShader; }
            set { mShader = value; }
        }

        // Unity's shaders answer 2000 (Geometry) unless the queue is set.
        public int renderQueue
        {
            get { return mRenderQueue >= 0 ? mRenderQueue : 2000; }
            set { mRenderQueue = value; }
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
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }

        public bool HasProperty(string propertyName)
        {
            return propertyName == "_Color" || propertyName == "_MainTex"
                || mColors.ContainsKey(propertyName) || mFloats.ContainsKey(propertyName)
                || mVectors.ContainsKey(propertyName) || mMatrices.ContainsKey(propertyName)
                || mTextures.ContainsKey(propertyName);
        }

        public void SetColor(string propertyName, Color value)
        {
            mColors[propertyName] = value;
        }

        // An unset colour is white, the default of Unity's colour properties.
        public Color GetColor(string propertyName)
        {
            Color value;
            return mColors.TryGetValue(propertyName, out value) ? value : new Color(1f, 1f, 1f, 1f);
        }

        public void SetFloat(string propertyName, float value)
        {
            mFloats[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            float value;
            return mFloats.TryGetValue(propertyName, out value) ? value : 0f;
        }

        public void SetInt(string propertyName, int value)
        {
            SetFloat(propertyName, value);
        }

        public int GetInt(string propertyName)
        {
            return (int)GetFloat(propertyName);
        }

        public void SetVector(string propertyName, Vector4 value)
        {
            mVectors[propertyName] = value;
        }

        public Vector4 GetVector(string propertyName)
        {
            Vector4 value;
            return mVectors.TryGetValue(propertyName, out value) ? value : Vector4.zero;
        }

        public void SetMatrix(string propertyName, Matrix4x4 value)
        {
            mMatrices[propertyName] = value;
        }

        public Matrix4x4 GetMatrix(string propertyName)
        {
            Matrix4x4 value;
            return mMatrices.TryGetValue(propertyName, out value) ? value : Matrix4x4.identity;
        }

        public void SetTexture(string propertyName, Texture value)
        {
            mTextures[propertyName] = value;
        }

        public Texture GetTexture(string propertyName)
        {
            Texture value;
            return mTextures.TryGetValue(propertyName, out value) ? value : null;
        }

        public void SetTextureOffset(string propertyName, Vector2 value)
        {
            mOffsets[propertyName] = value;
        }

        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 value;
            return mOffsets.TryGetValue(propertyName, out value) ? value : Vector2.zero;
        }

        public void SetTextureScale(string propertyName, Vector2 value)
        {
            mScales[propertyName] = value;
        }

        public Vector2 GetTextureScale(string propertyName)
        {
            Vector2 value;
            return mScales.TryGetValue(propertyName, out value) ? value : new Vector2(1f, 1f);
        }

        public void CopyPropertiesFromMaterial(Material source)
        {
            mShader = source.mShader;
            mRenderQueue = source.mRenderQueue;
            mColors = new Dictionary<string, Color>(source.mColors);
            mFloats = new Dictionary<string, float>(source.mFloats);
            mVectors = new Dictionary<string, Vector4>(source.mVectors);
            mMatrices = new Dictionary<string, Matrix4x4>(source.mMatrices);
            mTextures = new Dictionary<string, Texture>(source.mTextures);
            mOffsets = new Dictionary<string, Vector2>(source.mOffsets);
            mScales = new Dictionary<string, Vector2>(source.mScales);
        }
    }

    // A blank placeholder texture (missing art) is 2 x 2.
    public class Texture : Object
    {
        private int mWidth = 2;
        private int mHeight = 2;

        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
        public int anisoLevel = 1;

        public Texture()
        {
        }

        public virtual int width
        {
            get { return mWidth; }
            set { mWidth = value; }
        }

        public virtual int height
        {
            get { return mHeight; }
            set { mHeight = value; }
        }
    }

    public class Texture2D : Texture
    {
        private Color[] mPixels;
        private TextureFormat mFormat = TextureFormat.ARGB32;

        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            mFormat = format;
        }

        public TextureFormat format
        {
            get { return mFormat; }
        }

        private Color[] Pixels
        {
            get
            {
                int count = Math.Max(0, width * height);
                if (mPixels == null || mPixels.Length != count)
                {
                    mPixels = new Color[count];
                }
                return mPixels;
            }
        }

        // Coordinates are clamped to the texture, as a clamped texture is read.
        public Color GetPixel(int x, int y)
        {
            if (width <= 0 || height <= 0)
            {
                return new Color(0f, 0f, 0f, 0f);
            }
            x = Math.Max(0, Math.Min(width - 1, x));
            y = Math.Max(0, Math.Min(height - 1, y));
            return Pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height)
            {
                return;
            }
            Pixels[y * width + x] = color;
        }

        public Color[] GetPixels()
        {
            return (Color[])Pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            Color[] pixels = Pixels;
            Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));
        }

        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }
    }

    public class RenderTexture : Texture
    {
        private bool mCreated;

        public static RenderTexture active;

        public int depth;
        public RenderTextureFormat format = RenderTextureFormat.Default;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
            : this(width, height, depth)
        {
            this.format = format;
        }

        public bool Create()
        {
            mCreated = true;
            return true;
        }

        public void Release()
        {
            mCreated = false;
        }

        public bool IsCreated()
        {
            return mCreated;
        }

        public static RenderTexture GetTemporary(int width, int height)
        {
            return GetTemporary(width, height, 0, RenderTextureFormat.Default);
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            return GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default);
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            RenderTexture texture = new RenderTexture(width, height, depthBuffer, format);
            texture.Create();
            return texture;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null)
            {
                temp.Release();
            }
        }
    }
}
