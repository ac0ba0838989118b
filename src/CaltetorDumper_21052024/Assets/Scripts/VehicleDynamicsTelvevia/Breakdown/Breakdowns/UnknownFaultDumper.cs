using TellaDor.Vehicles;
using UnityEngine;

namespace VehicleDynamics.Breakdown
{
#if UNITY_EDITOR
    using UnityEditor;

    [CustomEditor(typeof(UnknownFaultDumper))]
    public class UnknownFaultDumperEditor : DumperBreakdownEditor
    {
    }
#endif

    [System.Serializable]
    public class UnknownFaultDumper : DumperBreakdown
    {
        public override ErrorLevel errorLevel => ErrorLevel.Level_1;

        public override Id Id => Id.UnknownFaultDumper;

        public override string Locution => "Fallo desconocido";

        public override void Setup(IUserVehicle userVehicle)
        {
            base.Setup(userVehicle);
        }


        public override void Break()
        {
            base.Break();
        }        

        public override void Repair()
        {
            base.Repair();
        }
    }
}
