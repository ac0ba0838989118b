/*
 * Holds eight Image references, from ParkingBreak through BatteryLevel, and adds no behaviour.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_JungLSP_Indicators : AbstractHComponentDescriptor
    {
        public Image ParkingBreak;

        public Image TurtleMode;

        public Image DeadMan;

        public Image Collision;

        public Image Warning;

        public Image HighTemperature;

        public Image EmptyBattery;

        public Image BatteryLevel;
    }
}
