/*
 * Base input source for mock vehicles. Start builds the joystick axis prefix, and each frame while
 * externalInputsEnabled is set it samples the left stick, ignition, throttle and front brake into
 * properties that subclasses read.
 */
using UnityEngine;

namespace Mock
{
    public class MockInput : MonoBehaviour
    {
        protected float leftJoyH;
        protected float leftJoyV;

        public float Throttle { get; private set; }
        public float FrontBrake { get; private set; }
        public float RearBrake { get; private set; }
        public bool Ignition { get; private set; }
        public float Steer { get; private set; }

        public bool externalInputsEnabled = true;

        #region MonoBehaviourFunctions

        protected string joyPrefix = "Joy";

        protected virtual void Start()
        {
            SetJoyPrefix();
        }

        protected virtual void Update()
        {
            if(externalInputsEnabled)
            InputUpdate();
        }

        #endregion

        private void SetJoyPrefix()
        {
            // Defaults to joystick 1 when no non-empty name is found; otherwise the first
            // non-empty name wins, so names {"", "Pad"} give prefix Joy2.
            int joystickIndex = 1;
            var names = Input.GetJoystickNames();

            for (int i = 0; i < names.Length; i++)
            {
                if (!string.IsNullOrEmpty(names[i]))
                {
                    joystickIndex = i + 1;
                    break;
                }
            }

            // Appends to the field, so this must run only once per instance.
            joyPrefix += joystickIndex;
        }

        /// <summary>
        /// Sets the controller input
        /// </summary>
        public void InputUpdate()
        {
            leftJoyH = Input.GetAxis(joyPrefix + "Axis1");
            leftJoyV = Input.GetAxis(joyPrefix + "Axis2");

            UpdateIgnition();
            UpdateThrottleAndBreak();

            // Steer changes only while the stick is mostly horizontal; with H 0.3 and V 0.5 it
            // keeps its previous value.
            if (Mathf.Abs(leftJoyH) >= Mathf.Abs(leftJoyV))
            {
                UpdateSteer();
            }
        }

        private void UpdateThrottleAndBreak()
        {
            Throttle = Input.GetAxis(joyPrefix + "Axis10");
            FrontBrake = Input.GetAxis(joyPrefix + "Axis9");
        }

        private void UpdateSteer()
        {
            Steer = leftJoyH;
        }

        protected void UpdateIgnition()
        {
            // True only on the frame the button goes down.
            Ignition = Input.GetKeyDown(KeyCode.Joystick1Button0);
        }
    }
}
