using UnityEngine;

namespace VehicleDynamics.Breakdown
{
#if UNITY_EDITOR
    using UnityEditor;

    [CustomEditor(typeof(SteeringBroken))]
    public class SteeringBrokenEditor : BreakdownEditor
    {
    }
#endif

    [System.Serializable]
    public class SteeringBroken : Breakdown
    {
        public override Id Id => Id.SteeringBroken;

        public override string Locution => "Locution_0042";
    }

    [System.Serializable]
    public class SteeringBrokenGeneric : Breakdown
    {
        [Range(0, 1), SerializeField] public float Effectiveness;
        private ISteer _steer;

        public override Id Id => Id.SteeringBroken;

        public override string Locution => "Locution_0042";

        public override void Setup(TellaDor.Vehicles.IUserVehicle usrVehicle)
        {
            base.Setup(usrVehicle);
            _steer = vehicle.GetInteriorComponent<ISteer>();
        }

        public override void Break()
        {
            _steer.Effectiveness = Effectiveness;
            base.Break();
        }

        public override void Repair()
        {
            _steer.Effectiveness = 1f;
            base.Repair();
        }
    }
}
