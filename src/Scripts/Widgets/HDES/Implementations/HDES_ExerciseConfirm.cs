/*
 * Holds references to two vertical layout groups for parameter rows and to the accept and cancel
 * button objects.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_ExerciseConfirm : AbstractHComponentDescriptor
    {
        public VerticalLayoutGroup gridScenaryParameters;

        public VerticalLayoutGroup gridVehicleParameters;

        public GameObject acceptButton;

        public GameObject cancelButton;
    }
}
