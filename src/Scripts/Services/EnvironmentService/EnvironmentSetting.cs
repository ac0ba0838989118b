/*
 * Scenery setting asset that holds the modifier assets and the hour and temperature tables read by
 * EnvironmentManager and EnvironmentService.
 */
using System.Collections.Generic;
using TellaDor.Services.SceneryService;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    [CreateAssetMenu(fileName = "EnvironmentSetting.asset", menuName = "ScenerySetting/Environment Setting", order = 2000)]
    public class EnvironmentSetting : ScenerySetting
    {
        public List<ModifierEnvironment> Modifiers = new List<ModifierEnvironment>();

        [Tooltip("The hour of each time of day, by EnvironmentParams.TDaytime")]
        public float[] DaytimeHours = { 12f, 19.5f, 0f, 6.5f };

        /// <summary>
        /// Ten entries in TWeather order; for example, RAINY (2) maps to 12 degrees.
        /// </summary>
        [Tooltip("The temperature in degrees of each weather, by EnvironmentParams.TWeather")]
        public int[] WeatherDegrees = { 24, 17, 12, -4, 8, -2, 22, 10, -2, 15 };

        public bool GetModifier(EnvironmentParams.TModifiers type, out IModifierEnvironment modifier)
        {
            // Returns the first non-null asset of the requested type, so a later duplicate in the
            // list is never used.
            modifier = Modifiers.Find(m => m != null && m.ModifierType == type);
            return modifier != null;
        }
    }
}
