using UnityEngine;
using TellaDor.Vehicles;
using VehiclePhysics;

namespace VehicleDynamics.Breakdown
{
#if UNITY_EDITOR
    using UnityEditor;

    [CustomEditor(typeof(WheelMisalignment))]
    public class WheelMisalignmentEditor : BreakdownEditor
    {
    }
#endif

    [System.Serializable]
    public class WheelMisalignment : WheelBreakdown
    {
        [SerializeField] float brokenRotation = -20;
        [SerializeField] float brokenDeltaPosition = 0.1f;

        VPWheelCollider wheel;
        float normalRotation;
        float normalPosition;

        public override Id Id => Id.WheelMisalignment;
        public override string Locution => "Locution_0046";

        public override void Setup(IUserVehicle usrVehicle)
        {
            base.Setup(usrVehicle);

            wheel = GetWheel();
            GetNormalValues();
        }

        public override void Repair()
        {
            SetNormalValues();
            base.Repair();
        }

        public override void Break()
        {
            SetBrokenValues();
            base.Break();
        }

        void SetNormalValues()
        {
            SetValues(normalRotation, normalPosition);
        }

        void SetBrokenValues()
        {
            SetValues(brokenRotation, brokenDeltaPosition + normalPosition);
        }

        void SetValues(float rotation, float position)
        {
            Vector3 locRotation = wheel.transform.localEulerAngles;
            locRotation.y = rotation;
            wheel.transform.localEulerAngles = locRotation;

            Vector3 locPosition = wheel.transform.localPosition;
            locPosition.y = position;
            wheel.transform.localPosition = locPosition;
        }

        void GetNormalValues()
        {
            normalRotation = wheel.transform.localRotation.eulerAngles.y;
            normalPosition = wheel.transform.localPosition.y;
        }
    }
}
