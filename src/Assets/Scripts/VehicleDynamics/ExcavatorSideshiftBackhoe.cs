/*
 * Forwards lever inputs to the physics library's ExcavatorControl found under the vehicle,
 * filtering each through Lever. A dead zone, the Enabled flag, any registered blocker and the
 * engine state can zero an input, and the lowest registered speed rate scales it. Per-part locks
 * zero single parts: swing blocking also stops sideshift, the bucket lock stops the bucket, and
 * Aguilon mode leaves only the boom. Position and rotation readings come straight from the
 * control, or are zero or identity without one.
 */
using System.Collections.Generic;
using UnityEngine;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class ExcavatorSideshiftBackhoe : IExcavator, IExcavatorSideshiftBackhoe, IVehicleReliant
    {
        private readonly ExcavatorBackhoeSettings settings;
        private readonly HashSet<object> blockers = new HashSet<object>();
        private readonly Dictionary<object, float> speedRates = new Dictionary<object, float>();
        private ExcavatorControl control;
        private IEngine engine;
        private float boomInput, bucketInput;

        public ExcavatorSideshiftBackhoe(ExcavatorBackhoeSettings settings)
        {
            // A null settings object falls back to the defaults: a 0.05 dead zone, IsoSaeMode off,
            // and no work with the engine off.
            this.settings = settings ?? new ExcavatorBackhoeSettings();
            IsoSaeMode = this.settings.startInIsoSaeMode;
        }

        public void SetVehicle(Vehicle vehicle)
        {
            // The control is searched under the physics vehicle when there is one, otherwise under
            // the vehicle itself; inactive children count too.
            control = vehicle.VehicleBase != null ? vehicle.VehicleBase.GetComponentInChildren<ExcavatorControl>(true) : vehicle.GetComponentInChildren<ExcavatorControl>(true);
            engine = vehicle.GetInteriorComponent<IEngine>();
        }

        public bool Enabled { get; set; } = true;
        public bool AguilonMode { get; private set; }
        public bool InputsBlocked => blockers.Count > 0;
        public bool BucketLocked { get; set; }
        public bool SwingBlocked { get; set; }
        public bool IsoSaeMode { get; set; }

        public Quaternion SwingLocalRotation => control != null && control.swingJoint != null ? control.swingJoint.transform.localRotation : Quaternion.identity;
        public float SwingPosition => control != null ? control.swingPosition : 0f;
        public float BoomPosition => control != null ? control.boomPosition : 0f;
        public float ArmPosition => control != null ? control.stickPosition : 0f;
        public float BucketPosition => control != null ? control.bucketPosition : 0f;

        public Quaternion SideshiftLocalRotation => control != null && control.sideshiftJoint != null ? control.sideshiftJoint.transform.localRotation : Quaternion.identity;
        public float SideshiftPosition => control != null ? control.sideshiftPosition : 0f;
        public Vector3 SideshiftLocalPosition => control != null && control.sideshiftJoint != null ? control.sideshiftJoint.transform.localPosition : Vector3.zero;
        public Vector3 SideshiftWorldPosition => control != null && control.sideshiftJoint != null ? control.sideshiftJoint.transform.position : Vector3.zero;

        public bool IsSwingWorking() => control != null && control.swingInput != 0f;
        public bool IsBoomWorking() => control != null && control.boomInput != 0f;
        public bool IsArmWorking() => control != null && control.stickInput != 0f;
        public bool IsBucketWorking() => control != null && control.bucketInput != 0f;
        public bool IsSideshiftWorking() => control != null && control.sideshiftInput != 0f;

        /// <summary>
        /// These return the raw values last passed in, before the dead zone, blocks or rates are
        /// applied.
        /// </summary>
        public float GetBoomInput() => boomInput;
        public float GetBucketInput() => bucketInput;

        public void SetSwingInput(float input)
        {
            if (control != null)
                control.swingInput = SwingBlocked || AguilonMode ? 0f : Lever(input);
        }

        public void SetBoomInput(float input)
        {
            boomInput = input;
            if (control != null)
                control.boomInput = Lever(input);
        }

        public void SetArmInput(float input)
        {
            if (control != null)
                control.stickInput = AguilonMode ? 0f : Lever(input);
        }

        public void SetBucketInput(float input)
        {
            bucketInput = input;
            if (control != null)
                control.bucketInput = BucketLocked || AguilonMode ? 0f : Lever(input);
        }

        public void SetSideshiftInput(float input)
        {
            if (control != null)
                control.sideshiftInput = SwingBlocked || AguilonMode ? 0f : Lever(input);
        }

        public void SetBlocked(object blocker, bool isBlocked)
        {
            // Blocking is per object; a blocker added twice is removed with one call.
            if (isBlocked)
                blockers.Add(blocker);
            else
                blockers.Remove(blocker);
        }

        public void SetAguilonMode(bool enabled)
        {
            AguilonMode = enabled;
        }

        public void SetOverallSpeedRate(object identity, float rate)
        {
            // Rates are keyed by caller and clamped to 0..1. Setting a caller again replaces its
            // rate, and none is ever removed here.
            speedRates[identity] = Mathf.Clamp01(rate);
        }

        // What a lever moves its part by: nothing inside the dead zone, or while the arm cannot move.
        private float Lever(float input)
        {
            // worksWithEngineOff lets the levers move with no engine or with a stopped one.
            bool engineOn = settings.worksWithEngineOff || (engine != null && engine.IsWorking());
            // With the default dead zone, an input of 0.04 gives 0, while 0.06 passes through.
            if (!Enabled || InputsBlocked || !engineOn || Mathf.Abs(input) < settings.inputDeadZone)
                return 0f;
            float rate = 1f;
            // The slowest rate wins: rates of 0.8 and 0.5 turn an input of 1 into 0.5. With none
            // registered, the rate stays 1.
            foreach (float r in speedRates.Values)
                rate = Mathf.Min(rate, r);
            // Inputs beyond ±1 are clamped before scaling, so 1.5 at rate 0.5 gives 0.5.
            return Mathf.Clamp(input, -1f, 1f) * rate;
        }
    }
}
