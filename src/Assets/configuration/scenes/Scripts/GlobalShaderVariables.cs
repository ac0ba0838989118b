/*
 * Static IMGUI debug panel for six global shader floats: artificial light, rain, icy, snow, oil
 * and crack amounts. DefaultValues must run first, inside OnGUI, because it reads GUI.skin widths
 * and captures the current globals as defaults. DrawVariables then edits cached copies each OnGUI
 * pass, UpdateValues writes those copies to the shader globals, and SetDefaultValues puts the
 * cached copies back to the captured defaults. Nothing changes on screen until UpdateValues runs.
 */
using Assets.Shaders;
using UnityEngine;
using static System.Array;

namespace Assets.configuration.scenes.Scripts
{
    public static class GlobalShaderVariables
    {
        // zerof = 0;
        private static readonly float zerof = 0;
        // onef = 1;
        private static readonly float onef = 1;

        /// <summary>
        /// Set once by DefaultValues and copied back by SetDefaultValues.
        /// </summary>
        private static float _artificialLightDefault;
        private static float _rainValueDefault;
        private static float _icyValueDefault;
        private static float _snowValueDefault;
        private static float _oilValueDefault;
        private static float _crackValueDefault;

        // Use to send values
        #region Shader variables
        // artificialLight;
        private static float _artificialLightValue;
        // rainAmount;
        private static float _rainValue;
        // icyAmount;
        private static float _icyValue;
        // snowAmount;
        private static float _snowValue;
        // oilAmount;
        private static float _oilValue;
        // degradedAsphaltAmount;
        private static float _crackValue;
        #endregion

        /// <summary>
        /// Skin widths saved by DefaultValues so DrawVariables can restore them after resizing
        /// controls.
        /// </summary>
        private static float _defaultLabel;
        private static float _defaultSlider;
        private static float _defaultTextField;

        /// <summary>
        /// GUI.skin is only available during OnGUI, so this must be called from there.
        /// </summary>
        public static void DefaultValues()
        {
            _defaultLabel = GUI.skin.label.fixedWidth;
            _defaultSlider = GUI.skin.horizontalSlider.fixedWidth;
            _defaultTextField = GUI.skin.textField.fixedWidth;

            _artificialLightValue = _artificialLightDefault = Shader.GetGlobalFloat(ShaderConst.ArtificialLight);
            _rainValue = _rainValueDefault = Shader.GetGlobalFloat(ShaderConst.RainAmount);
            _icyValue = _icyValueDefault = Shader.GetGlobalFloat(ShaderConst.IcyAmount);
            _snowValue = _snowValueDefault = Shader.GetGlobalFloat(ShaderConst.SnowAmount);
            _oilValue = _oilValueDefault = Shader.GetGlobalFloat(ShaderConst.OilAmount);
            _crackValue = _crackValueDefault = Shader.GetGlobalFloat(ShaderConst.DegradedAsphaltAmount);
        }

        /// <summary>
        /// Restores only the cached values; call UpdateValues afterwards for the shader to see
        /// them.
        /// </summary>
        public static void SetDefaultValues()
        {
            _artificialLightValue = _artificialLightDefault;
            _rainValue = _rainValueDefault;
            _icyValue = _icyValueDefault;
            _snowValue = _snowValueDefault;
            _oilValue = _oilValueDefault;
            _crackValue = _crackValueDefault;
        }

        public static void DrawVariables(Rect rectWindow)
        {
            GUILayout.BeginVertical();
            // The row is split 35/50/15 percent: a 400-pixel window gives a 140 px label, 200 px
            // slider and 60 px text field.
            GUI.skin.label.fixedWidth = rectWindow.width * 0.35f;
            GUI.skin.horizontalSlider.fixedWidth = rectWindow.width * 0.5f;
            GUI.skin.textField.fixedWidth = rectWindow.width * 0.15f;

            GUILayout.BeginHorizontal();
            GUILayout.Label("Artificial Light");
            _artificialLightValue = GUILayout.HorizontalSlider(_artificialLightValue, zerof, onef);
            // Each frame the value is shown with three decimals and parsed back, so it is rounded:
            // 0.12345 becomes "0.123" and then 0.123.
            _artificialLightValue = ParseValue(GUILayout.TextField(_artificialLightValue.ToString("0.000")), _artificialLightValue);
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("Rain Intensity");
            _rainValue = GUILayout.HorizontalSlider(_rainValue, zerof, onef);
            _rainValue = ParseValue(GUILayout.TextField(_rainValue.ToString("0.000")), _rainValue);
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("Icy Intensity");
            _icyValue = GUILayout.HorizontalSlider(_icyValue, zerof, onef);
            _icyValue = ParseValue(GUILayout.TextField(_icyValue.ToString("0.000")), _icyValue);
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("Snow Intensity");
            _snowValue = GUILayout.HorizontalSlider(_snowValue, zerof, onef);
            _snowValue = ParseValue(GUILayout.TextField(_snowValue.ToString("0.000")), _snowValue);
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("Oil Intensity");
            _oilValue = GUILayout.HorizontalSlider(_oilValue, zerof, onef);
            _oilValue = ParseValue(GUILayout.TextField(_oilValue.ToString("0.000")), _oilValue);
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("Crack Intensity");
            _crackValue = GUILayout.HorizontalSlider(_crackValue, zerof, onef);
            _crackValue = ParseValue(GUILayout.TextField(_crackValue.ToString("0.000")), _crackValue);
            GUILayout.EndHorizontal();

            GUILayout.Space(10);

            // Restoring the saved widths keeps other GUI drawn with this skin from inheriting the
            // panel's sizes.
            GUI.skin.label.fixedWidth = _defaultLabel;
            GUI.skin.horizontalSlider.fixedWidth = _defaultSlider;
            GUI.skin.textField.fixedWidth = _defaultTextField;
            GUILayout.EndVertical();
        }

        /// <summary>
        /// Keeps the current value when the text does not parse, for example "abc", an empty field
        /// or a half-typed "-".
        /// </summary>
        private static float ParseValue(string text, float current)
        {
            float result;
            return float.TryParse(text, out result) ? result : current;
        }

        /// <summary>
        /// All six globals are written on every call, whether or not they changed.
        /// </summary>
        public static void UpdateValues()
        {
            Shader.SetGlobalFloat(ShaderConst.ArtificialLight, _artificialLightValue);
            Shader.SetGlobalFloat(ShaderConst.RainAmount, _rainValue);
            Shader.SetGlobalFloat(ShaderConst.IcyAmount, _icyValue);
            Shader.SetGlobalFloat(ShaderConst.SnowAmount, _snowValue);
            Shader.SetGlobalFloat(ShaderConst.OilAmount, _oilValue);
            Shader.SetGlobalFloat(ShaderConst.DegradedAsphaltAmount, _crackValue);
        }
    }
}
