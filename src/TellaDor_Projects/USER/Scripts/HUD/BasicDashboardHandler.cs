/*
 * Writes gear, rpm, speed and retarder text to a basic dashboard descriptor; any text target may
 * be null and is then skipped. Automatic gears show by enum name and manual gears by letter or
 * number. ShutOffDisplay blanks all five texts and sets a flag that nothing in this class clears.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using Object = UnityEngine.Object;

namespace TellaDor.HUD
{
    public class BasicDashboardHandler
    {
        /// <summary>
        /// Sentinel gear value that blanks the automatic gear text.
        /// </summary>
        private const int NO_GEAR = -99;

        private readonly HDES_IG_BasicDashboard _descriptor;

        public bool _isShutoff;

        public BasicDashboardHandler(HDES_IG_BasicDashboard descriptor)
        {
            _descriptor = descriptor;
        }

        public void RemoveController(bool immediate, GameObject gameObject)
        {
            if (immediate)
            {
                // DestroyImmediate removes the object at once; Destroy waits until the end of the
                // current frame.
                Object.DestroyImmediate(gameObject);
            }
            else
            {
                Object.Destroy(gameObject);
            }
        }

        public void SetAutomaticGear(Text gears, int gearValue)
        {
            // Values that are not defined in GearboxAutomaticGear also give an empty string rather
            // than a number.
            SetText(gears, gearValue != NO_GEAR && Enum.IsDefined(typeof(GearboxAutomaticGear), gearValue)
                ? ((GearboxAutomaticGear) gearValue).ToString()
                : string.Empty);
        }

        public void SetGear(Text littleGear, int gear, bool useHudData = false, int multiplier = 1, bool logear = false, bool loPreviousGear = false)
        {
            string text;
            // The L check comes before neutral and numbers: with useHudData and logear, gear 1
            // shows L, and with loPreviousGear, gear 0 shows L instead of N.
            if (useHudData && ((logear && gear == 1) || (loPreviousGear && gear == 0)))
            {
                text = "L";
            }
            else if (gear < 0)
            {
                text = "R";
            }
            else if (gear == 0)
            {
                text = "N";
            }
            else
            {
                // The multiplier applies only with useHudData, so gear 3 with multiplier 2 shows
                // 6.
                text = (gear * (useHudData ? multiplier : 1)).ToString();
            }

            SetText(littleGear, text);
        }

        public void SetRPM(float rpm)
        {
            // F0 rounds to a whole number, so 1234.6 shows as 1235.
            SetText(_descriptor.rpm, rpm.ToString("F0"));
        }

        public void SetVelocity(float velocity)
        {
            SetText(_descriptor.velocity, velocity.ToString("F0"));
        }

        public void SetRetarder(bool hasRetarder, string value)
        {
            SetText(_descriptor.retarder, hasRetarder ? value : string.Empty);
        }

        public void ShutOffDisplay()
        {
            foreach (Text text in new[] { _descriptor.gears, _descriptor.littleGear, _descriptor.rpm, _descriptor.velocity, _descriptor.retarder })
            {
                SetText(text, string.Empty);
            }

            _isShutoff = true;
        }

        private static void SetText(Text text, string value)
        {
            if (text != null)
            {
                text.text = value;
            }
        }
    }
}
