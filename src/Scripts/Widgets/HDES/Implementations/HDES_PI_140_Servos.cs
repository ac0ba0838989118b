/*
 * Holds left and right servo Images, a float maxServoRotation and the PanelDimensions struct from
 * HDES_PI_Excavator_Controls.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_140_Servos : AbstractHComponentDescriptor
    {
        public Image lServo;

        public Image rServo;

        public float maxServoRotation;

        public HDES_PI_Excavator_Controls.PanelDimensions panelDimensions;
    }
}
