/*
 * Each physics step, turns the injected vehicle transform's rotation into signed roll and pitch in
 * degrees, running maxima of their magnitudes, and the slope as a percent grade. Until a transform
 * is injected, the readings stay at zero.
 */
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    public class InclinometerComponent : BaseVehicleComponent, IInclinometer
    {
        private IVehicleTransform _vehicleTransform;

        public float Rolling { get; private set; }

        public float Pitching { get; private set; }

        public float MaxRolling { get; private set; }

        public float MaxPitching { get; private set; }

        public float Slope { get; private set; }

        public float Grade { get; private set; }

        public bool IsInclinometerEnabled { get; private set; }

        public override void InjectDependencies(IContainer container)
        {
            _vehicleTransform = container.GetVehicleComponent<IVehicleTransform>();
        }

        public void ApplyParsedSettings(bool parsedSettingsInclinometer)
        {
            IsInclinometerEnabled = parsedSettingsInclinometer;
        }

        public override void OnFixedUpdate()
        {
            if (_vehicleTransform == null)
                return;

            Vector3 euler = _vehicleTransform.Rotation.eulerAngles;
            // DeltaAngle maps Euler angles of 0 to 360 into -180 to 180, so a z of 350 gives a
            // roll of 10 after the negation.
            Rolling = -Mathf.DeltaAngle(0f, euler.z);
            Pitching = -Mathf.DeltaAngle(0f, euler.x);
            MaxRolling = Mathf.Max(MaxRolling, Mathf.Abs(Rolling));
            MaxPitching = Mathf.Max(MaxPitching, Mathf.Abs(Pitching));

            Slope = Pitching;
            // A pitch of 45 degrees gives a grade of 100.
            Grade = Mathf.Tan(Slope * Mathf.Deg2Rad) * 100f;
        }
    }
}
