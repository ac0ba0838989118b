/*
 * Adds boom, bucket, clutch, parking and gear-step inputs to the shared driving inputs. Parking
 * starts engaged after the base Start and toggles on P. Gear steps are raised as events from the
 * joystick shoulder buttons, so those events need subscribers.
 */
using VehicleDynamics;
using UnityEngine;
using static VehicleDynamics.LPR2900GearBox;

namespace Mock
{
    public class MockLowProfileInput : MockInput
    {
        public delegate void LeverGearShift(LeverGears gear);

        public event LeverGearShift EventGearShift;

        public delegate void DesireGearShiftUp();

        public event DesireGearShiftUp EventDesireGearUp;

        public delegate void DesireGearShiftDown();

        public event DesireGearShiftDown EventDesireGearDown;
        public  delegate void ThrottleButtonDown();
        public  event ThrottleButtonDown EventThrottleDown;

        public  delegate void ARCButtonDown();
        public event ARCButtonDown EventARCButtonDown;

        public  delegate void  engineBrakeButtonDown();
        public event engineBrakeButtonDown EventEngineBrakeButtonDown;

        public float Bucket { get; private set; }
        public float Boom { get; private set; }
        public bool Clutch { get; private set; }
        public bool Parking { get; private set; }

        protected override void Start()
        {
            base.Start();
            // Set after base.Start so the joystick prefix is built first, and the vehicle begins
            // parked.
            Parking = true;
        }

        protected override void Update()
        {
            if(externalInputsEnabled){
            base.Update();

            UpdateBoom();
            ClutchUpdate();
            UpdateBucket();
            ParkingUpdate();
            GearBoxUpdate();
            }
        }

        private void UpdateBoom()
        {
            // Holding Fire2 forces the boom to zero whatever the stick does.
            if (Input.GetButton("Fire2"))
            {
                    Boom = 0f;
            }
            else
            {
                // Negated, so an Axis2 value of 0.4 gives Boom -0.4; the same axis is the base
                // leftJoyV.
                Boom = -Input.GetAxis(joyPrefix + "Axis2");
            }
        }

        private void UpdateBucket()
        {
            // Bucket follows Axis5 with its sign flipped.
            Bucket = -Input.GetAxis(joyPrefix + "Axis5");
        }

        private void ClutchUpdate()
        {
            // True unless keypad Enter is held.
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
            // Button 5 steps up and takes precedence over button 4 in the same frame.
            if (Input.GetKeyDown(KeyCode.Joystick1Button5))
            {
                EventDesireGearUp();
            }
            else
            {
                if (Input.GetKeyDown(KeyCode.Joystick1Button4))
                {
                    EventDesireGearDown();
                }
            }
        }

        private void ARCUpdate()
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                EventARCButtonDown();
            }
        }

        private void ThrottleUpdate()
        {
            if (Input.GetKeyDown(KeyCode.K))
            {
                EventThrottleDown();
            }
        }

        private void EngineBrakeUpdate()
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                EventEngineBrakeButtonDown();
            }
        }
    }
}
