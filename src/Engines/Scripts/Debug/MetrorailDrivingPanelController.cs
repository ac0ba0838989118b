/*
 * Grader debug readout. Start takes the XE gearbox and XE throttle from the great-grandparent.
 * Update shows the current gear and the throttle, both to one decimal.
 */
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;

namespace Mock
{
    public class GraderModeDebugInfo : MonoBehaviour
    {
        [SerializeField]
        private Text textCurrentGear;
        [SerializeField]
        private Text textThrottle;

        XEGearBox gearBox;
        XEThrottle throttle;

        // Start is called before the first frame update
        void Start()
        {
            gearBox = transform.parent.parent.parent.GetComponent<XEGearBox>();
            throttle = transform.parent.parent.parent.GetComponent<XEThrottle>();
        }

        // Update is called once per frame
        void Update()
        {
            // Lever position 0 flips the sign, e.g. XEGear 2 reads -2.0. Neither component is
            // null-checked, so both are required.
            if(gearBox.leverGear == 0)
                textCurrentGear.text = "CurrentGear: " + (-1f * gearBox.XEGear).ToString("F1");
            else
                textCurrentGear.text = "CurrentGear: " + gearBox.XEGear.ToString("F1");

            textThrottle.text = "Throttle: " + throttle.GetThrottle().ToString("F1");
        }
    }
}
