/*
 * Gathers, in one place, the string names that C# code uses to reach shader keywords and material
 * or global shader properties, so callers pass constants instead of typing literals. The class
 * only holds values. GlobalShaderVariables reads and writes the six weather and light amounts
 * through these names with Shader.GetGlobalFloat and Shader.SetGlobalFloat.
 */
namespace Assets.Shaders
{
    /// <summary>
    /// Each value must match, character for character, the name declared in the shader; a mismatch
    /// fails silently because Unity just sets or reads an unknown name.
    /// </summary>
    public class ShaderConst
    {
        // Possible pragmas to toggle shader features
        public const string GlobalCoordPragma = "GLOBAL_COORD";
        /// <summary>
        /// Keyword names are enabled or disabled on a material or globally, separate from the
        /// property names below.
        /// </summary>
        public const string ColorMaskPragma = "COLOR_MASK";
        public const string MAOHSMapPragma = "MAOHS_MAP";
        public const string EmissionPragma = "EMISSION";
        public const string SnowPragma = "SNOW_ON";

        // General shader properties
        public const string Mode = "_Mode";
        public const string GlobalTiling = "_GlobalTiling";
        public const string AlphaCutoff = "_AlphaCutoff";
        public const string BaseColorMap = "_BaseColorMap";
        public const string MAOHSMap = "_MAOHSMap";
        public const string NormalMap = "_NormalMap";
        public const string EmissionMap = "_EmissionMap";
        public const string Metallic = "_Metallic";
        public const string AmbientOcclusion = "_AmbientOcclusion";
        public const string Smoothness = "_Smoothness";
        public const string EmissionColor = "_EmissionColor";
        /// <summary>
        /// Unlike the material properties around it, this name has no leading underscore;
        /// GlobalShaderVariables sets it as a global float.
        /// </summary>
        public const string ArtificialLight = "ArtificialLight";

        // Color mapped specific shader properties
        public const string TilingCM = "_TilingCM";
        public const string OffsetCM = "_OffsetCM";
        public const string BaseColorCMMap = "_BaseColorCMMap";
        public const string MAOHSCMMap = "_MAOHSCMMap";
        public const string NormalCMMap = "_NormalCMMap";

        // Mask mapped specific shader properties
        public const string ColorMask0 = "_ColorMask0";
        public const string ColorMask1 = "_ColorMask1";
        public const string ColorMask2 = "_ColorMask2";
        public const string ColorMask3 = "_ColorMask3";
        public const string ChannelR = "_ChannelR";
        public const string ChannelG = "_ChannelG";
        public const string ChannelB = "_ChannelB";
        public const string ChannelA = "_ChannelA";

        // Effects
        public const string LocalUVMap = "_LocalUVRainRSnowGIcyB";

        public const string GlobalUVTiling = "_GlobalUVTiling";
        public const string GlobalUVMap = "_GlobalUVRainROilGDegradedB";
        /// <summary>
        /// The Amount names (rain, snow, icy, degraded asphalt, oil) have no leading underscore and
        /// are the global floats that GlobalShaderVariables drives from its debug sliders.
        /// </summary>
        public const string RainAmount = "RainAmount";
        public const string RainSmoothness = "_RainSmoothness";

        public const string SnowAmount = "SnowAmount";
        public const string SnowColor = "_SnowColor";
        public const string BCAOHSSnowMap = "_BCAOHSSnowMap";
        public const string NormalSnowMap = "_NormalSnowMap";
        /// <summary>
        /// The constant's name differs from its value, so search for both when tracing its use.
        /// </summary>
        public const string IndexArray = "_Index";

        public const string IcyAmount = "IcyAmount";
        public const string IcyColor = "_IcyColor";
        public const string IcySmoothness = "_IcySmoothness";
        public const string IcyNormalMap = "_IcyNormalMap";

        public const string DegradedAsphaltAmount = "DegradedAsphaltAmount";
        public const string DegradedAsphaltNormalMap = "_DegradedAsphaltNormal";

        public const string OilAmount = "OilAmount";
        public const string OilColor = "_OilColor";
        public const string OilSmoothness = "_OilSmoothness";
        public const string OilNormalMap = "_OilNormalMap";
    }
}
