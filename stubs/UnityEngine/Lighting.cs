// Stand-in for UnityEngine.Light, Skybox, RenderSettings and LightmapSettings (the Unity engine is not available here): plain holders.
using System;

namespace UnityEngine
{
    public enum LightType
    {
        Spot = 0,
        Directional = 1,
        Point = 2,
        Area = 3
    }

    public enum FogMode
    {
        Linear = 1,
        Exponential = 2,
        ExponentialSquared = 3
    }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = new Color(1f, 1f, 1f, 1f);
        public float range = 10f;
        public int cullingMask = -1;
    }

    public class Skybox : Behaviour
    {
        public Material material;
    }

    // The scene's render settings, with Unity's defaults.
    public sealed class RenderSettings : Object
    {
        public static bool fog;
        public static Color fogColor;
        public static FogMode fogMode;
        public static float fogDensity;
        public static float fogStartDistance;
        public static float fogEndDistance;
        public static Color ambientLight;
        public static Material skybox;
        public static float haloStrength;
        public static float flareStrength;

        static RenderSettings()
        {
            Reset();
        }

        // Back to the defaults.
        internal static void Reset()
        {
            fog = false;
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            fogMode = FogMode.ExponentialSquared;
            fogDensity = 0.01f;
            fogStartDistance = 0f;
            fogEndDistance = 300f;
            ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
            skybox = null;
            haloStrength = 0.5f;
            flareStrength = 1f;
        }
    }

    public sealed class LightmapData
    {
    }

    public sealed class LightmapSettings : Object
    {
        private static LightmapData[] sLightmaps = new LightmapData[0];

        public static LightmapData[] lightmaps
        {
            get { return sLightmaps; }
            set { sLightmaps = value ?? new LightmapData[0]; }
        }
    }
}
