/*
 * Holds two breakdown images, fuel failure and motor failure.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_BP_Breakdown : AbstractHComponentDescriptor
    {
        public Image FuelFailure;

        public Image MotorFailure;
    }
}
