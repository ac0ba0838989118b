/*
 * Maps joystick and keyboard input to excavator controls on top of the shared driving inputs. Each
 * frame it reads swing, boom, stick, bucket and both tracks from axes, steps a gear wheel value
 * with the keypad, and raises a gear-mode event on M.
 */
using UnityEngine;

namespace Mock
{
    public class MockExcavatorInput : MockInput
    {
        public delegate void GearModeChanged();
        public event GearModeChanged EventGearModeChanged;

        private const float GearWheelIncrease = 0.15f;

        public float Swing { get; private set; }
        public float Boom { get; private set; }
        public float Stick { get; private set; }
        public float Bucket { get; private set; }
        public float LeftTrack { get; private set; }
        public float RightTrack { get; private set; }
	    public float GearWheel { get; private set; }
        public bool TurtleMode { get; private set; }

        protected override void Update()
        {
            if (externalInputsEnabled)
            {
                base.Update();

                UpdateSwing();
                UpdateBoom();
                UpdateStick();
                UpdateBucket();
                UpdateTracks();
                UpdateGearWheel();
                UpdateGearMode();
            }
        }

        private void UpdateSwing()
        {
            Swing = -Input.GetAxis("Horizontal");
        }

        private void UpdateBoom()
        {
            // Axis2 is also sampled by the base class as leftJoyV.
            Boom = -Input.GetAxis(joyPrefix + "Axis2");
        }

        private void UpdateStick()
        {
            Stick = Input.GetAxis(joyPrefix + "Axis5");
        }

        private void UpdateBucket()
        {
            Bucket = -Input.GetAxis(joyPrefix + "Axis4");
        }
        private void UpdateTracks()
        {

            // Holding shoulder button 4 or 5 reverses the matching track, so Axis9 at 0.6 with
            // button 4 held gives LeftTrack -0.6. Axes 9 and 10 also feed the base Throttle and
            // FrontBrake.
            LeftTrack = !Input.GetKey(KeyCode.Joystick1Button4) ? Input.GetAxis(joyPrefix + "Axis9") : -Input.GetAxis(joyPrefix + "Axis9");
            RightTrack = !Input.GetKey(KeyCode.Joystick1Button5) ? Input.GetAxis(joyPrefix + "Axis10") : -Input.GetAxis(joyPrefix + "Axis10");
        }

        private void UpdateGearWheel()
        {
            if (Input.GetKeyDown(KeyCode.KeypadPlus))
            {
                // Steps of 0.15 clamped to 0..1: 0.9 plus one press gives 1, and 0.1 minus one
                // press gives 0.
                GearWheel = Mathf.Clamp01(GearWheel + GearWheelIncrease);
            }
            else if(Input.GetKeyDown(KeyCode.KeypadMinus))
            {
                GearWheel = Mathf.Clamp01(GearWheel - GearWheelIncrease);
            }
        }

        private void UpdateGearMode()
        {
            if (Input.GetKeyDown(KeyCode.M))
            {
                EventGearModeChanged();
            }
        }
    }
}
