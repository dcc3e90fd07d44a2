// Stand-in for UnityEngine.Material, Shader and the textures (the Unity engine is not available here): plain holders of what is set.
using System.Collections.Generic;

namespace UnityEngine
{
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

    // Shader.Find answers a shader of every name (the same object for the same name).
    public sealed class Shader : Object
    {
        private static Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();

        public Shader()
        {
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

        public static void SetGlobalFloat(string propertyName, float value)
        {
        }
    }

    public class Material : Object
    {
        private Shader mShader;
        private Dictionary<string, Color> mColors = new Dictionary<string, Color>();
        private Dictionary<string, float> mFloats = new Dictionary<string, float>();
        private Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();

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

        public void SetMatrix(string propertyName, Matrix4x4 value)
        {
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

        public void CopyPropertiesFromMaterial(Material source)
        {
            mShader = source.mShader;
            mColors = new Dictionary<string, Color>(source.mColors);
            mFloats = new Dictionary<string, float>(source.mFloats);
            mTextures = new Dictionary<string, Texture>(source.mTextures);
        }
    }

    // A blank placeholder texture (missing art) is 2 x 2.
    public class Texture : Object
    {
        private int mWidth = 2;
        private int mHeight = 2;

        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;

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

        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }
    }

    public class RenderTexture : Texture
    {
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
            return true;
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
    }
}
