/*
 * Derives vehicle roll, pitch, slope and percent grade from the rotation of the vehicle transform
 * taken from the component container, and recomputes them every fixed update. The IInclinometer
 * settings methods do nothing here.
 */
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
	public class InclinometerAGX : BaseVehicleComponent, IInclinometer {


        [SerializeField] public bool SwapPitchRoll;
        [SerializeField] public bool InvertRoll;
        [SerializeField] public bool InvertPitch;

        IVehicleTransform _vehicleTransform;


        public override void InjectDependencies(IContainer container)
        {
            _vehicleTransform = container.GetVehicleComponent<IVehicleTransform>();
        }

        public float Rolling
        {
            get;
            private set;
        }


        public float Pitching
        {
            get;
            private set;
        }

        public float MaxRolling
        {
            get;
            private set;
        }
        public float MaxPitching
        {
            get;
            private set;
        }

        public float Slope
        {
            get;
            private set;
        }

        public float Grade
        {
            get;
            private set;
        }

        #region IInclinometer impl
        public bool IsInclinometerEnabled { get; }


        public void ApplyParsedSettings(bool parsedSettingsInclinometer)
        {
        }

        public void Init(bool parsedSettingsInclinometer)
        {
        }
        #endregion

        public override void OnFixedUpdate()
		{
            // Until InjectDependencies has supplied a transform, the readings keep their previous
            // values.
            if (_vehicleTransform == null)
                return;

            // Unity euler angles lie in 0..360, so this maps them to signed degrees: 350 becomes
            // 10 and 10 becomes -10.
            Rolling = _vehicleTransform.Rotation.eulerAngles.z;

            if (Rolling > 180.0f)
            {
                Rolling = 360.0f - Rolling;
            }
            else
            {
                Rolling = -Rolling;
            }

            Pitching = _vehicleTransform.Rotation.eulerAngles.x;
            if (Pitching > 180.0f)
            {
                Pitching = 360.0f - Pitching;
            } else {
                Pitching = -Pitching;
            }

            // The swap runs before the inversions, so InvertRoll acts on whatever value ends up in
            // Rolling, whichever axis it came from.
            if (SwapPitchRoll)
            {
                var aux = Rolling;
                Rolling = Pitching;
                Pitching = aux;
            }

            if (InvertRoll)
            {
                Rolling = -Rolling;
            }

            if (InvertPitch)
            {
                Pitching = -Pitching;
            }

            Slope = Pitching;

            var radSlope = Slope * Mathf.Deg2Rad;
            // Grade is the slope as a percentage: 5.71° gives a tangent of about 0.1, so 10%, and
            // 45° gives 100%.
            Grade = Mathf.Tan(radSlope) * 100.0f;
		}

	}
}
