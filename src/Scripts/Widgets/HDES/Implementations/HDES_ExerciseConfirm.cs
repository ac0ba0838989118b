using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_ExerciseConfirm : AbstractHComponentDescriptor
    {
        /// <summary>The rows of the scenery's and ambient's parameters.</summary>
        public VerticalLayoutGroup gridScenaryParameters;

        /// <summary>The rows of the machine's parameters.</summary>
        public VerticalLayoutGroup gridVehicleParameters;

        public GameObject acceptButton;

        public GameObject cancelButton;
    }
}
