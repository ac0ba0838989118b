using TellaDor.Vehicles;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Breakdown
{
#if UNITY_EDITOR
    using UnityEditor;

    [CustomEditor(typeof(Puncture))]
    public class PunctureEditor : BreakdownEditor
    {
    }
#endif

    [System.Serializable]
    public class Puncture : WheelBreakdown
    {
        [SerializeField] [Range(0, 1)] float radiusPercentage = .75f;

        [SerializeField] readonly TireFriction punctureFriction = new TireFriction
        {
            model = TireFriction.Model.Flat,
            settings = new TireFriction.Settings
            {
                adherentFriction = 0.45f
            }
        };

        int wheelIndex;

        float normalRadius;
        TireFriction normalTyreFriction;
        VPTirePressureEmulator vPTirePressureEmulator;
        public override Id Id => Id.Puncture;

        public override string Locution => "Locution_1976";

        public override void Setup(IUserVehicle userVehicle)
        {
            base.Setup(userVehicle);

            vPTirePressureEmulator = userVehicle.Dynamics.VehicleTransform.Transform.GetComponentInChildren<VPTirePressureEmulator>();
            wheelIndex = GetWheelIndex(0, WheelPosition.Default);
            normalRadius = GetWheelRadius(wheelIndex);
            normalTyreFriction = GetTireFriction();
        }

        public override void Repair()
        {
            if (vPTirePressureEmulator == null)
            {
                SetRadius(normalRadius);
                SetTyreFriction(normalTyreFriction);
            }
            else
            {
                vPTirePressureEmulator.Refresh();
            }

            base.Repair();
        }

        public override void Break()
        {
            SetRadius(normalRadius * radiusPercentage);
            SetTyreFriction(punctureFriction);
            base.Break();
        }

        void SetRadius(float newRadius)
        {
            SetWheelRadius(wheelIndex, newRadius);
        }

        void SetTyreFriction(TireFriction newTyreFriction)
        {
            SetWheelTireFriction(wheelIndex, newTyreFriction);
        }

    }
}
