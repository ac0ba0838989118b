/*
 * Drives the automatic inflation panel lights of a HUD descriptor by setting each Image's alpha to
 * 1 or 0 rather than enabling objects. The four pressure lights form an indexed group:
 * ChangePressure picks one by number, and PressureSelectedOn and PressureSelectedOff light or
 * darken only that one. The load/empty and short/long setters light one light of each pair and
 * darken the other. Null images in the descriptor are skipped everywhere.
 */
using System.Linq;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class AutomaticInflationHandler
    {
        private readonly HDES_LMVAutomaticInflation _descriptor;
        private readonly Image[] _pressureLights;
        private Image _selectedPressure;

        public AutomaticInflationHandler(HDES_LMVAutomaticInflation descriptor)
        {
            _descriptor = descriptor;
            // This order fixes the index ChangePressure uses: 0 road, 1 trail, 2 sand, 3 critic.
            _pressureLights = new[] { descriptor.roadLight, descriptor.trailLight, descriptor.sandLight, descriptor.criticLight };
        }

        /// <summary>
        /// Rebuilt from the descriptor's current fields on every read, except the pressure lights
        /// cached by the constructor; a null lights array adds nothing.
        /// </summary>
        private Image[] AllLights => new[]
        {
            _descriptor.inflationOnLight, _descriptor.burstLight, _descriptor.speedLight, _descriptor.loadLight,
            _descriptor.emptyLight, _descriptor.longLight, _descriptor.shortLight
        }.Concat(_pressureLights).Concat(_descriptor.lights ?? new Image[0]).ToArray();

        public void LightsOnIgnition()
        {
            foreach (Image light in AllLights)
            {
                SetActive(light, true);
            }
        }

        public void LightsOffIgnition()
        {
            foreach (Image light in AllLights)
            {
                SetActive(light, false);
            }
        }

        public void SetInitialValues()
        {
            // Darkening everything first leaves lit only the lights set below: inflation on, empty
            // and long.
            LightsOffIgnition();
            SetActive(_descriptor.inflationOnLight, true);
            ChangeInflationLoad(false);
            ChangeStandBy(false);
        }

        public void AllPressuresOff()
        {
            foreach (Image light in _pressureLights)
            {
                SetActive(light, false);
            }
        }

        public void ChangePressure(float pressureID)
        {
            int index = (int) pressureID;
            // The float is truncated toward zero, so 2.7 selects index 2, the sand light;
            // out-of-range values clear the selection, and the two selected-light methods then do
            // nothing.
            _selectedPressure = index >= 0 && index < _pressureLights.Length ? _pressureLights[index] : null;
        }

        public void PressureSelectedOn()
        {
            SetActive(_selectedPressure, true);
        }

        public void PressureSelectedOff()
        {
            SetActive(_selectedPressure, false);
        }

        public void ChangeInflationLoad(bool loaded)
        {
            SetActive(_descriptor.loadLight, loaded);
            SetActive(_descriptor.emptyLight, !loaded);
        }

        public void ChangeStandBy(bool standBy)
        {
            SetActive(_descriptor.shortLight, standBy);
            SetActive(_descriptor.longLight, !standBy);
        }

        public void SpeedLedOn(bool on)
        {
            SetActive(_descriptor.speedLight, on);
        }

        public void BurstLedOn(bool on)
        {
            SetActive(_descriptor.burstLight, on);
        }

        /// <summary>
        /// Only the alpha channel changes, so the image keeps its RGB tint.
        /// </summary>
        private static void SetActive(Image light, bool set)
        {
            if (light != null)
            {
                var color = light.color;
                color.a = set ? 1.0f : 0.0f;
                light.color = color;
            }
        }
    }
}
