using UnityEngine;
using VehiclePhysics;
using VJHacks;

namespace VehicleDynamics.Breakdown
{
#if UNITY_EDITOR
    using UnityEditor;

    [CustomEditor(typeof(SuspensionFailure))]
    public class SuspensionFailureEditor : BreakdownEditor
    {
    }
#endif

    [System.Serializable]
    public class SuspensionFailure : WheelBreakdown
    {
        [SerializeField] [Range(0, 1)] float brokenPercentage = .1f;

        VPWheelCollider wheel;
        float normalDamper;
        float normalSpringRate;
        VPDynamicSuspension[] dynamicSuspension;

        VPAntiRollBar[] antiRollBar;

        public override Id Id => Id.SuspensionFailure;

        public override string Locution => "Locution_0047";

        public override void Setup(TellaDor.Vehicles.IUserVehicle usrVehicle)
        {
            base.Setup(usrVehicle);
            wheel = GetWheel();
            normalDamper = wheel.damperRate;
            normalSpringRate = wheel.springRate;


            dynamicSuspension = ComponentUtils.GetComponents<VPDynamicSuspension>(vehicleBase, false);
            antiRollBar = ComponentUtils.GetComponents<VPAntiRollBar>(vehicleBase, false);
        }

        public override void Repair()
        {
            SetDamper(normalDamper);
            SetSpringRate(normalSpringRate);
            SetAuxiliarSuspensionComponents(true);
            base.Repair();
        }

        public override void Break()
        {
            SetAuxiliarSuspensionComponents(false);
            SetDamper(normalDamper * brokenPercentage);
            SetSpringRate(0);
            base.Break();
        }

        void SetDamper(float newDamper)
        {
            wheel.damperRate = newDamper;
        }

        void SetSpringRate(float newSpringRate)
        {
            wheel.springRate = newSpringRate;
        }

        void SetAuxiliarSuspensionComponents(bool e)
        {
            foreach (var vpDynamicSuspension in dynamicSuspension)
                vpDynamicSuspension.disableSuspensionUpdates = !e;

            foreach (var vpAntiRollBar in antiRollBar)
                vpAntiRollBar.enabled = e;
        }
    }
}
