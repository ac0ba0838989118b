/*
 * Wheel loader debug HUD built from three components on the great-grandparent: the XE gearbox, the
 * XE throttle and the wheel loader controller. Start resolves them once and logs the first one
 * missing. Update rewrites the gear, ratio, throttle, throttle-lock and floating-mode texts, then
 * the boom and bucket kickout state. Color carries the state: green for active, grey for inactive,
 * and white for a kickout position whose button is on but whose mode is not active.
 */
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using VehicleDynamics.AGX;

namespace Mock
{
    public class XEGearsInfo : MonoBehaviour
    {
        [SerializeField]
        private Text textLever;
        [SerializeField]
        private Text textCurrentGear;
        [SerializeField]
        private Text textGearRatio;
        [SerializeField]
        private Text textThrottle;
        [SerializeField]
        private Text textThrottleLocked;
        [SerializeField]
        private Text textFloating;

        /* KICKOUT */
        [SerializeField]
        private Text textKickoutBoomButton;
        /// <summary>
        /// The top and bottom texts show saved kickout positions. Their color depends on both the
        /// button flag and the matching mode flag, as set in Update.
        /// </summary>
        [SerializeField]
        private Text textKickoutBoomTop;
        [SerializeField]
        private Text textKickoutBoomBottom;
               
        [SerializeField]
        private Text textKickoutBucketButton;
        [SerializeField]
        private Text textKickoutBucketTop;
        [SerializeField]
        private Text textKickoutBucketBottom;

        XEGearBox _XEGearBox;
        XEThrottle _XEThrottle;
        WheelLoaderXEController wheelLoaderController;

        // Start is called before the first frame update
        void Start()
        {
            _XEGearBox = transform.parent.parent.parent.GetComponent<XEGearBox>();
            _XEThrottle = transform.parent.parent.parent.GetComponent<XEThrottle>();
            wheelLoaderController = transform.parent.parent.parent.GetComponent<WheelLoaderXEController>();

            // The checks stop at the first missing component and report only that one. All three
            // fields were still assigned by the lookups above.
            if (!_XEGearBox)
            {
                print("XEGearsInfo: XEGearBox not found!");
                return;
            }

            if(!_XEThrottle)
            {
                print("XEGearsInfo: XEThrottle not found!");
                return;
            }

            if (!wheelLoaderController)
            {
                print("XEGearsInfo: WheelLoaderController not found!");
                return;
            }

            print("Initialized XEGearsInfo");
        }

        // Update is called once per frame
        void Update()
        {
            // Inside this block the throttle and the controller are read as well, so all three
            // components are expected whenever the gearbox is present.
            if (_XEGearBox)
            {
                textLever.text = "Lever: " + _XEGearBox.leverGear.ToString();
                textCurrentGear.text = "CurrentGear: " + _XEGearBox.XEGear.ToString("F1");
                // Puts the raw GetThrottle value next to FinalGas, both to one decimal, so the two
                // can be compared on one line.
                textThrottle.text = "Throttle: " + _XEThrottle.GetThrottle().ToString("F1") + " FinalGas " + _XEThrottle.FinalGas.ToString("F1");
                textGearRatio.text = "CurrentGR: " + _XEGearBox.currentGearRatio.ToString("F1") + " DesireGR: " + _XEGearBox.desiredGearRatio.ToString("F1");
                textThrottleLocked.text = "ThrottleLocked: " + _XEThrottle.ThrottleLockedValue.ToString("F1");
                // Green marks a locked throttle. The locked value is written whether or not the
                // lock is on.
                textThrottleLocked.color = _XEThrottle.IsThrottleLocked ? Color.green : Color.grey;
                textFloating.text = "Floating = " + wheelLoaderController.FloatingMode.ToString();
                textFloating.color = wheelLoaderController.FloatingMode ? Color.green : Color.grey;

                // Kickout
                textKickoutBoomButton.text = "KickoutBoom = " + wheelLoaderController.KickoutBoomButtonActive.ToString();
                textKickoutBoomButton.color = wheelLoaderController.KickoutBoomButtonActive ? Color.green : Color.grey;
                // F2 keeps two decimals on saved positions, e.g. 1.234 shows as 1.23.
                textKickoutBoomTop.text = "KickoutBoomTopPos = " + wheelLoaderController.KickoutBoomTopPosSaved.ToString("F2");
                textKickoutBoomBottom.text = "KickoutBoomBotPos = " + wheelLoaderController.KickoutBoomBottomPosSaved.ToString("F2");

                // With the boom kickout button off, both saved positions are greyed. With it on,
                // each one turns green only while its own mode is active, and white otherwise.
                // Example: button on, top mode active, bottom not, gives top green and bottom
                // white.
                if(!wheelLoaderController.KickoutBoomButtonActive)
                {
                    textKickoutBoomTop.color = Color.grey;
                    textKickoutBoomBottom.color = Color.grey;
                }
                else
                {
                    textKickoutBoomTop.color = wheelLoaderController.KickoutBoomTopModeActive ? Color.green : Color.white;
                    textKickoutBoomBottom.color = wheelLoaderController.KickoutBoomBottomModeActive ? Color.green : Color.white;
                }

                textKickoutBucketButton.text = "KickoutBucket = " + wheelLoaderController.KickoutBucketButtonActive.ToString();
                textKickoutBucketButton.color = wheelLoaderController.KickoutBucketButtonActive ? Color.green : Color.grey;
                textKickoutBucketTop.text = "KickoutBucketTopPos = " + wheelLoaderController.KickoutBucketTopPosSaved.ToString("F2");
                textKickoutBucketBottom.text = "KickoutBucketBotPos = " + wheelLoaderController.KickoutBucketBottomPosSaved.ToString("F2");

                // Same three-state coloring as the boom block, driven by the bucket kickout flags.
                if (!wheelLoaderController.KickoutBucketButtonActive)
                {
                    textKickoutBucketTop.color = Color.grey;
                    textKickoutBucketBottom.color = Color.grey;
                }
                else
                {
                    textKickoutBucketTop.color = wheelLoaderController.KickoutBucketTopModeActive ? Color.green : Color.white;
                    textKickoutBucketBottom.color = wheelLoaderController.KickoutBucketBottomModeActive ? Color.green : Color.white;
                }

            }
        }
    }
}
