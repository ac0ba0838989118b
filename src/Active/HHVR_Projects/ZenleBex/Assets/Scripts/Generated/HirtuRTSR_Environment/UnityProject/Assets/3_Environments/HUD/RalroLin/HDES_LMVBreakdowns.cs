/*
 * Holds three breakdown images: fuel failure, overheated motor and oil failure.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_LMVBreakdowns : AbstractHComponentDescriptor
    {
        public Image FuelFailure;

        public Image OverHeatedMotor;

        public Image OilFailure;
    }
}
