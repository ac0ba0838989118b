/*
 * Maps keyboard and joystick input to wheel loader controls on top of the shared driving inputs.
 * Each frame while external input is enabled, the base class samples the left stick. This class
 * then sets boom from that stick and bucket from Axis5, toggles parking, and turns key presses
 * into gear, throttle-lock, floating-mode and kickout events for boom and bucket. Parking begins
 * engaged. Each event is invoked directly, so it needs a subscriber before its key is pressed.
 */
using UnityEngine;
using VehicleDynamics;

namespace Mock
{
    public class MockWheelLoaderInput : MockInput
    {
        public delegate void LeverGearShift(XEGearBox.LeverGears gear);
        public event LeverGearShift EventLeverGearShift;

        public delegate void GearUp();
        public event GearUp EventGearUp;

        public delegate void GearDown();
        public event GearDown EventGearDown;

        public delegate void ProgressiveGearUp();
        public event ProgressiveGearUp EventProgressiveGearUp;

        public delegate void ProgressiveGearDown();
        public event ProgressiveGearDown EventProgressiveGearDown;

        public delegate void ThrottleLocked();
        public event ThrottleLocked EventToogleThrottleLocked;

        // delegates to Advanced Controls FE-2995
        public delegate void FloatingModeToogle();
        public event FloatingModeToogle EventFloatingModeEnableToogle;

        // kickout boom events
        public delegate void KickoutBoomButtonToogle();
        public event KickoutBoomButtonToogle EventKickoutBoomButtonToogle;

        public delegate void KickoutBoomSavePos();
        public event KickoutBoomSavePos EventKickoutBoomSavePos;

        public delegate void KickoutBoomTopModeActive();
        public event KickoutBoomTopModeActive EventKickoutBoomTopModeActive;

        public delegate void KickoutBoomBottomModeActive();
        /// <summary>
        /// Declared with the top-mode delegate type; both delegates share the same empty signature.
        /// </summary>
        public event KickoutBoomTopModeActive EventKickoutBoomBottomModeActive;

        // kickout bucket events
        public delegate void KickoutBucketButtonToogle();
        public event KickoutBucketButtonToogle EventKickoutBucketButtonToogle;

        public delegate void KickoutBucketSavePos();
        public event KickoutBucketSavePos EventKickoutBucketSavePos;

        public delegate void KickoutBucketTopModeActive();
        public event KickoutBucketTopModeActive EventKickoutBucketTopModeActive;

        public delegate void KickoutBucketBottomModeActive();
        /// <summary>
        /// Declared with the bucket top-mode delegate type, which has the same empty signature.
        /// </summary>
        public event KickoutBucketTopModeActive EventKickoutBucketBottomModeActive;



        public float Bucket { get; private set; }
        public float Boom { get; private set; }
        public bool Clutch { get; private set; }
        public bool Parking { get; private set; }

        protected override void Start()
        {
            base.Start();
            // Set after base.Start so the joystick prefix is built first, and the loader starts
            // parked.
            Parking = true;
        }

        protected override void Update()
        {
            if(externalInputsEnabled){
                base.Update();

                // Boom follows the stick only while it is mostly vertical, the complement of the
                // base class, which updates Steer while it is mostly horizontal. At equal
                // magnitudes, such as 0.4 and 0.4, both update.
                if (Mathf.Abs(leftJoyH) <= Mathf.Abs(leftJoyV))
                //if controller imputs forward and backward
                {
                    UpdateBoom();
                }
                
                UpdateBucket();
                ParkingUpdate();
                GearBoxUpdate();
                
                // FE-2995 - Advanced Controls
                AdvancedControls();
            }
        }

        private void UpdateBoom()
        {
            // Reuses the vertical value the base class sampled this frame, with its sign flipped:
            // 0.7 gives Boom -0.7.
            Boom = -leftJoyV;
        }

        private void UpdateBucket()
        {
            Bucket = -Input.GetAxis(joyPrefix + "Axis5");
        }

        private void ClutchUpdate()
        {
            Clutch =  !Input.GetKey(KeyCode.KeypadEnter);
        }

        private void ParkingUpdate()
        {
            if(Input.GetKeyDown(KeyCode.P)){
                Parking = !Parking;
            }
        }

        private void GearBoxUpdate()
        {
            // The first matching key in this chain wins. Holding keypad Multiply while pressing
            // keypad Plus or Minus raises the progressive step instead of the single step.
            if (Input.GetKeyDown(KeyCode.KeypadPlus))
            {
                if (!Input.GetKey(KeyCode.KeypadMultiply))
                {
                    EventGearUp();
                }
                else
                {
                    EventProgressiveGearUp();
                }
            }else if (Input.GetKeyDown(KeyCode.KeypadMinus))
            {
                if (!Input.GetKey(KeyCode.KeypadMultiply))
                {
                    EventGearDown();
                }
                else
                {
                    EventProgressiveGearDown();
                }
            }else if (Input.GetKeyDown(KeyCode.T))
            {
                // T toggles throttle lock only when neither keypad Plus nor Minus went down this
                // frame.
                EventToogleThrottleLocked();
            }else if (Input.GetKeyDown(KeyCode.N))
            {
                // N, F and R select the lever gear directly, with N checked first.
                EventLeverGearShift(XEGearBox.LeverGears.N);
            }else if (Input.GetKeyDown(KeyCode.F)){
                EventLeverGearShift(XEGearBox.LeverGears.F);
            }else if (Input.GetKeyDown(KeyCode.R))
            {
                EventLeverGearShift(XEGearBox.LeverGears.R);
            }
        }

        /// <summary>
        /// Raises at most one advanced-control event per frame, checking M, K, keypad 8, keypad 5
        /// and S in that order. For every key but M, holding Right Control targets the bucket
        /// instead of the boom.
        /// </summary>
        private void AdvancedControls()
        {

            //M - Floating Mode enabled/disabled
            if (Input.GetKeyDown(KeyCode.M))
            {
                EventFloatingModeEnableToogle();
            }
            else
            {
                //K - Kickout Boom enabled/disabled | Kickout Bucket
                if (Input.GetKeyDown(KeyCode.K))
                {
                    // Without Right Control the boom kickout toggles; with it, the bucket kickout
                    // toggles.
                    if (!Input.GetKey(KeyCode.RightControl))
                    {
                        EventKickoutBoomButtonToogle();
                    }
                    else
                    {
                        EventKickoutBucketButtonToogle();
                    }
                }
                else
                {
                    //Keypad8 - Kickout Top Position | Kickout Bucket
                    if (Input.GetKeyDown(KeyCode.Keypad8))
                    {
                        if (!Input.GetKey(KeyCode.RightControl))
                        {
                            // Keypad 8 raises the top-mode event for the boom, or for the bucket
                            // when Right Control is held.
                            EventKickoutBoomTopModeActive();
                        }
                        else
                        {
                            EventKickoutBucketTopModeActive();
                        }
                    }
                    else
                    {
                        //Keypad5 - Kickout Bottom Position | Kickout Bucket
                        if (Input.GetKeyDown(KeyCode.Keypad5))
                        {
                            if (!Input.GetKey(KeyCode.RightControl))
                            {
                                EventKickoutBoomBottomModeActive();
                            }
                            else
                            {
                                EventKickoutBucketBottomModeActive();
                            }
                        }
                        else
                        {
                            // S
                            if (Input.GetKeyDown(KeyCode.S))
                            {
                                // S raises the save-position event for the boom, or for the bucket
                                // when Right Control is held.
                                if (!Input.GetKey(KeyCode.RightControl))
                                {
                                    EventKickoutBoomSavePos();
                                }
                                else
                                {
                                    EventKickoutBucketSavePos();
                                }
                            }
                        }
                    }
                }

            }

        }
    }
}
