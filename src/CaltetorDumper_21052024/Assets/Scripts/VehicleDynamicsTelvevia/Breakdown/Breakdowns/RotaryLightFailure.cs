using TellaDor.Vehicles;
using Zenject;
using Object = UnityEngine.Object;

namespace VehicleDynamics.Breakdown
{
#if UNITY_EDITOR
    using UnityEditor;

    [CustomEditor(typeof(RotaryLightFailure))]
    public class LightFailureEditor : BreakdownEditor
    {
    }
#endif

    [System.Serializable]
    public class RotaryLightFailure : Breakdown
    {
        [Inject] private IVehicleLightsController _lightsController;

        public override Id Id => Id.RotaryLightFailure;
        public override string Locution => "";

        public override void Break()
        {
            _lightsController.SetLightEnabled(VehicleLightsController.LightID.Rotary, false);
            base.Break();
        }

        public override void Repair()
        {
            _lightsController.SetLightEnabled(VehicleLightsController.LightID.Rotary, true);
            base.Repair();
        }
    }
}
