/*
 * Rewrites the physics controller's speed limits on every Update. The forward limit is 5 kph with
 * speed control enabled and 10 kph otherwise. Outside floating dump the forward limit is enforced
 * and reverse is capped at 0. In floating dump the forward limit is lifted and reverse returns to
 * the value captured in SetVehiclePhysics, which must run before Update.
 */
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class SafetySpeedLimiter : ISafetySpeedLimiter, IVehiclePhysicsReliant
    {

        private VPDieselElectricController VPvehicle;

        private float reverseSpeed;
        private bool isSpeedControlEnabled;
        private IDumper dumper;
        private float maxSpeedWhenSpeedControlEnabled = 5f;
        private float maxSpeedWhenSpeedControlDisabled = 10f;

        public SafetySpeedLimiter(IDumper _dumper)
        {
            dumper = _dumper;
        }

        public void Update()
        {
            // The limit value is written even when floating dump turns forward limiting off, so it
            // is ready when limiting resumes.
            if (isSpeedControlEnabled)
                VPvehicle.forwardSpeedLimitKph = maxSpeedWhenSpeedControlEnabled;
            else
                VPvehicle.forwardSpeedLimitKph = maxSpeedWhenSpeedControlDisabled;

            if (!dumper.FloatingDump)
            {
                VPvehicle.forwardSpeedLimit = true;
                // A reverse limit of 0 stops any reversing outside floating dump.
                VPvehicle.reverseSpeedLimitKph = 0;
            }
            else
            {
                VPvehicle.forwardSpeedLimit = false;
                VPvehicle.reverseSpeedLimitKph = reverseSpeed;
            }
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            VPvehicle = (VPDieselElectricController)vehiclebase;
            VPvehicle.forwardSpeedLimitKph = maxSpeedWhenSpeedControlEnabled;
            // Captured before Update first writes 0 here. If this were called again after an
            // Update outside floating dump, it would capture 0.
            reverseSpeed = VPvehicle.reverseSpeedLimitKph;
        }

        public float GetSpeedLimitWhenSpeedControlEnabled => maxSpeedWhenSpeedControlEnabled;

        public float GetSpeedLimitWhenSpeedControlDisabled => maxSpeedWhenSpeedControlDisabled;

        public bool IsSpeedControlEnabled
        {
            get
            {
                return isSpeedControlEnabled;
            }

            set
            {
                isSpeedControlEnabled = value;
            }
        }
    }
}
