/*
 * Excavator variant of the driving panel. Start looks up the drive train and excavator gearbox on
 * the great-grandparent. Each frame, Update feeds speed, RPM and mass to SetValues once a drive
 * train exists.
 */
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;

namespace Mock
{
    public class MockExcavatorDrivingPanelController : MockDebugPanel
    {
        [SerializeField]
        private Text speed;
        [SerializeField]
        private Text rpm;
        [SerializeField]
        private Text weight;

        DriveTrainController driveTrain;
        ExcavatorGearBox excavatorGearBox;
        
        void Start()
        {
            driveTrain = transform.parent.parent.parent.GetComponent<DriveTrainController>();
            excavatorGearBox = transform.parent.parent.parent.GetComponent<ExcavatorGearBox>();

            if (driveTrain)
                print("Initialized MockDrivingPanelController");
            else
                print("MockDrivingPanelController: CombustionEngineBase not found!");
        }

        // Update is called once per frame
        void Update()
        {
            // Only the drive train is needed for the three values; the gearbox is looked up but
            // not read here.
            if (driveTrain)
            {
                SetValues(driveTrain.GetCurrentSpeed(), driveTrain.Rpm(), driveTrain.GetMass());
            }
        }

        /// <summary>
        /// Speed keeps one decimal with a km/h suffix, e.g. 7.26 shows as 7.3 km/h. RPM and weight
        /// are rounded to whole numbers.
        /// </summary>
        public void SetValues(float _speed, float _rpm, float _weight)
        {
            speed.text = "Speed: " + _speed.ToString("F1") + " km/h";
            rpm.text = "RPM: " + _rpm.ToString("F0");
            weight.text = "Weight: " + _weight.ToString("F0");
        }
    }
}
