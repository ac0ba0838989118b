/*
 * Holds seven Text fields for a driver display (odometer, distance travelled, average distance,
 * autonomy, current and average fuel consumption, and travel time) plus a BrandLogo Image.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_TP_DriverDisplay : AbstractHComponentDescriptor
    {
        public Text OdometerText;
        public Text DistanceTraveledText;
        public Text AverageDistanceText;
        public Text AutonomyText;
        public Text CurrentFuelConsumptionText;
        public Text AverageFuelConsumptionText;
        public Text TimeTravelText;

        public Image BrandLogo;
    }
}
