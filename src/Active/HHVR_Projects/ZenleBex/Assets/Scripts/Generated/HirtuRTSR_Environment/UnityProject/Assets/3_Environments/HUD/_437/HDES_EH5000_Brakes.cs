/*
 * Holds parking brake and load dump brake images under a Brakes inspector header.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_EH5000_Brakes : AbstractHComponentDescriptor
    {
        [Header("Brakes")]
        public Image ParkingBrake;

        public Image LoadDumpBrake;
    }
}
