/*
 * Debug HUD for a vehicle that pairs an XE gearbox with a backhoe loader drive train. Start looks
 * up both components on the great-grandparent. Update prints the lever gear, the current gear and
 * the current and desired gear ratios. When the drive train exists, it also prints the normalized
 * throttle.
 */
using VehicleDynamics;
using UnityEngine;
using UnityEngine.UI;

namespace Mock
{
    public class GearsInfo : MonoBehaviour
    {
        [SerializeField]
        private Text textLever;
        [SerializeField]
        private Text textCurrentGear;
        [SerializeField]
        private Text textGearRatio;
        [SerializeField]
        private Text textDesiredRatio;
        [SerializeField]
        private Text textThrottle;
        [SerializeField]
        private Text textFloating;
       
        XEGearBox _XEGearBox;
        BackhoeLoaderDriveTrain driveTrainController;
        
        // Start is called before the first frame update
        void Start()
        {
            _XEGearBox = transform.parent.parent.parent.GetComponent<XEGearBox>();
            driveTrainController = transform.parent.parent.parent.GetComponent<BackhoeLoaderDriveTrain>();

            // The early returns only skip the success message. Both fields were already assigned
            // above, so Update still runs with a gearbox even when the drive train is absent.
            if (!_XEGearBox)
            {
                print("GearsInfo: XEGearBox not found!");
                return;
            }

            if(!driveTrainController)
            {
                print("GearsInfo: DriveTrain not found!");
                return;
            }

            print(   "Initialized XEGearsInfo");
        }

        // Update is called once per frame
        void Update()
        {
            if (_XEGearBox)
            {
                textLever.text = "Lever: " + _XEGearBox.leverGear.ToString();
                textCurrentGear.text = "CurrentGear: " + _XEGearBox.XEGear.ToString("F1");
                // The throttle text is the only value taken from the drive train, so only it is
                // guarded. Without a drive train it keeps its last or editor-set text.
                if (driveTrainController)
                    textThrottle.text = "Throttle: " + driveTrainController.NormalizedThrotle.ToString("F1");
                textGearRatio.text = "CurrentGR: " + _XEGearBox.currentGearRatio.ToString("F1");
                textDesiredRatio.text = "DesireGR: " + _XEGearBox.desiredGearRatio.ToString("F1");
            }
        }
    }   
}
