/*
 * Holds ten TextMeshProUGUI references, from avgBladeFillPerc to rippersLift, one per value shown;
 * it defines no methods and computes nothing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_246_FunctionalInfo : AbstractHComponentDescriptor
    {
        public TextMeshProUGUI avgBladeFillPerc;

        public TextMeshProUGUI avgBladeLoad;

        public TextMeshProUGUI avgGear;

        public TextMeshProUGUI bladeFillPerc;

        public TextMeshProUGUI bladeLift;

        public TextMeshProUGUI bladeLoad;

        public TextMeshProUGUI bladeRot;

        public TextMeshProUGUI bladeTilt;

        public TextMeshProUGUI reverseTimePerc;

        public TextMeshProUGUI rippersLift;
    }
}
