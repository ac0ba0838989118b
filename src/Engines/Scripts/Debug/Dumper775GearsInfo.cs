/*
 * Shows the dumper gearbox state on the HUD every frame. Start looks up the gearbox component
 * three levels above this object, once. Update then writes the current, desired and lever gears
 * and the custom RPMs, but only while that lookup succeeded.
 */
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;

namespace Mock
{
    /// <summary>
    /// Muestra informacion de actualizacion de la caja de transmision del dumper 775
    /// </summary>
    public class Dumper775GearsInfo : MonoBehaviour
    {
        [SerializeField]
        private Text textCurrentGear;
        [SerializeField]
        private Text textDesireGear;
        [SerializeField]
        private Text textLeverGear;
        [SerializeField]
        private Text textCustomRPMs;

        private Dumper775GearBox dumper775GearBox;

        // Start is called before the first frame update
        void Start()
        {
            // The panel must be nested exactly three levels under the vehicle root. A shallower
            // nesting makes one parent null and this line throws.
            dumper775GearBox = transform.parent.parent.parent.GetComponent<Dumper775GearBox>();

            if (dumper775GearBox)
                print("Initialized Dumper775GearsInfo");
            else
                print("Dumper775GearsInfo: Dumper775GearBox not found!");
        }

        void Update()
        {
            if(dumper775GearBox)
            {
                {
                    textCurrentGear.text = " Current gear: " + dumper775GearBox.currentGear.ToString();
                    textDesireGear.text = "Desire gear: " + dumper775GearBox.currentDesiredGear.ToString();
                    textLeverGear.text = "Lever gear: " + dumper775GearBox.currentGearLeverGear.ToString();
                    // F0 rounds the RPMs to a whole number, e.g. 1523.6 shows as 1524.
                    textCustomRPMs.text = "Custom RPMs: " + dumper775GearBox.GetCustomRPMs().ToString("f0");
                }
            }
        }
    }
}
