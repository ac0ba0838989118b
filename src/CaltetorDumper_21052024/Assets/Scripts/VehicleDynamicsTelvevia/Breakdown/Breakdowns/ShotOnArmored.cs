using TellaDor.Vehicles;
using UnityEngine;
using Object = UnityEngine.Object;

namespace VehicleDynamics.Breakdown
{
#if UNITY_EDITOR
    using UnityEditor;

    [CustomEditor(typeof(ShotOnArmored))]
    public class ShotOnArmoredEditor : BreakdownEditor
    {
    }
#endif

    [System.Serializable]
    public class ShotOnArmored : Breakdown
    {
        IWindshield windshield;

        public override Id Id => Id.ShotOnArmored;
        public override string Locution => "Locution_2281";

        public override void Setup(IUserVehicle userVehicle)
        {
            base.Setup(userVehicle);
            windshield = userVehicle.GetComponentInVehicle<IWindshield>();
        }

        public override void Break()
        {
            windshield.SetInteriorGlassState(GLASS_STATE.SHOT);
            base.Break();
        }

        public override void Repair()
        {
            windshield.SetInteriorGlassState(GLASS_STATE.REPAIRED);
            base.Repair();
        }
    }
}
