/*
 * Asset holding the rain-on-glass parameters stored as values in WindshieldConfig. The Range
 * attributes only bound the inspector sliders; values assigned from code are not clamped.
 */
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using static TellaDor.Services.EnvironmentService.EnvironmentParams;

namespace TellaDor.Vehicles
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "WindshieldSetting.asset", menuName = "Windshield Setting", order = 600)]
    public class WindshieldSetting : ScriptableObject
    {
        public float TimeSpeed;
        [Range(-5, 5)]
        public float Distortion;
        public float DynamicDropsGrid;
        [Range(0.01f, 10)]
        public float DynamicDropSize;
        [Range(0, 1)]
        public float Vaho;
        public float StaticDropsGrid;
        public float StaticDropsSize;
        [Range(0, 0.5f)]
        public float Blur;
        [Range(0, 0.1f)]
        public float SpeedBlur;
        [Range(0f, 5f)]
        public float WiperRange;
        /// <summary>
        /// Fields without a Range attribute, such as TimeSpeed and the grid sizes, have no
        /// inspector limit.
        /// </summary>
        public Color MudColor;
    }
}
