/*
 * Reads dumper controls on top of the shared driving inputs each frame while external input is
 * enabled. It samples the bucket axis and clutch, and turns key presses into gear-lever,
 * gear-step, front-brake, ARC and engine-brake events. It also steps a manual retarder and toggles
 * parking. Events are invoked directly, so each needs a subscriber before its key is pressed.
 */
using UnityEngine;
using VehicleDynamics;

namespace Mock
{
    public class MockDumperInput : MockInput
    {
        public delegate void LeverGearShift(GearboxAutomaticGear gear);
        public event LeverGearShift EventLeverGearShift;

        public delegate void DesireGearShiftUp();
        public event DesireGearShiftUp EventDesireGearUp;

        public delegate void DesireGearShiftDown();
        public event DesireGearShiftDown EventDesireGearDown;

        public delegate void ARCButtonDown();
        public event ARCButtonDown EventARCButtonDown;

        public  delegate void engineBrakeButtonDown();
        public  event engineBrakeButtonDown EventEngineBrakeButtonDown;

        public  delegate void frontBrakesOnButtonDown();
        /// <summary>
        /// Declared with the engine-brake delegate type, so subscribers use that signature.
        /// </summary>
        public event engineBrakeButtonDown EventFrontBrakesOnButtonDown;

        public float Bucket { get; private set; }
        public bool Clutch { get; private set; }
        public bool FrontBrakeBool { get; private set; }
        public float ManualRetarder { get; set; }
        public bool Parking { get; private set; }

        protected override void Update()
        {
            // Mirrors the flag check in the base Update, so the base inputs and the dumper inputs
            // stop together when the flag is cleared.
            if (externalInputsEnabled)
            {
                base.Update();

                BucketUpdate();
                ClutchUpdate();
                GearBoxUpdate();
                FrontBrakeUpdate();
                ARCUpdate();
                EngineBrakeUpdate();
                ManualRetarderUpdate();
                ParkingUpdate();
            }
        }

        private void BucketUpdate()
        {
            Bucket = Input.GetAxis(joyPrefix + "Axis4");
        }

        private void ClutchUpdate()
        {
            // True unless keypad Enter is held.
            Clutch = !Input.GetKey(KeyCode.KeypadEnter);
        }

        private void GearBoxUpdate()
        {

            // Only the first matching key in this chain fires per frame. P is also read by
            // ParkingUpdate, so one press both selects lever gear P and flips Parking.
            if (Input.GetKeyDown(KeyCode.P))
            {
                EventLeverGearShift(GearboxAutomaticGear.P);
            }else if (Input.GetKeyDown(KeyCode.KeypadMinus))
            {
                EventLeverGearShift(GearboxAutomaticGear.R);
            }else if (Input.GetKeyDown(KeyCode.D))
            {
                EventLeverGearShift(GearboxAutomaticGear.D);
            }else if (Input.GetKeyDown(KeyCode.N))
            {
                EventLeverGearShift(GearboxAutomaticGear.N);
            }else if (Input.GetKeyDown(KeyCode.F))
            {
                EventLeverGearShift(GearboxAutomaticGear.D1);
            }else if (Input.GetKeyDown(KeyCode.G))
            {
                EventLeverGearShift(GearboxAutomaticGear.D2);
            }
            
            // Step up wins over step down when both keys go down in the same frame.
            if (Input.GetKeyDown(KeyCode.KeypadPlus))
            {
                EventDesireGearUp();
            }else if (Input.GetKeyDown(KeyCode.KeypadMultiply))
            {
                EventDesireGearDown();
            }
        }

        private void FrontBrakeUpdate()
        {
            if (Input.GetKeyDown(KeyCode.Joystick1Button3))
            {
                EventFrontBrakesOnButtonDown();
            }
        }

        private void ARCUpdate()
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                EventARCButtonDown();
            }
        }

        private void EngineBrakeUpdate()
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                EventEngineBrakeButtonDown();
            }
        }

        private void EmergencyBrakeUpdate()
        {
            Input.GetKeyDown(KeyCode.Y);
        }

        private const float retarderIncrease = 0.1f;

        private void ManualRetarderUpdate()
        {
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                // Steps of 0.1 stay within 0 to 1: from 0.95 an up press gives 1, and from 0.05 a
                // down press gives 0.
                ManualRetarder = Mathf.Clamp(ManualRetarder + retarderIncrease, 0f, 1f);
            }

            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                ManualRetarder = Mathf.Clamp(ManualRetarder - retarderIncrease, 0f, 1f);
            }
        }

        private void ParkingUpdate()
        {
            if (Input.GetKeyDown(KeyCode.P))
            {
                Parking = !Parking;
            }
        }
    }
}
