using System.Globalization;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using VehicleDynamics.Input;
using VehicleFactory;
using VehiclePhysics;

namespace Host
{
    public static partial class Vehicles
    {
        public const string Scooter = "Yamaha_NMAX160";

        // The motorcycle's two-wheeler with the scooter's rig: no clutch, and its ignition (ScooterIgnitionInput), which
        // starts only with the rear brake held, the kill switch off and the kickstand up
        static MotorVehiclePieceCollection ScooterPieces(System.Func<string, GameObject> prefab)
        {
            var scooter = VppPieces(prefab, Scooter, UserVehicleId.Yamaha_NMAX160, MotorcyclePhysics, root =>
            {
                root.AddComponent<MotorVehicle>();
                root.AddComponent<UserVehicleMotorcycle>();
                var input = root.AddComponent<ScooterInput>();
                input.throttle = new ThresholdAxisInput { inputActionId = RewiredActions.Vehicle_Throttle, axisId = InputData.Throttle };
                input.geabox = new SimpleGearInput();
                input.brakes = new MotorcycleBrakesInput();
                input.kickstand = new kickstandInput();
                SetField(root.AddComponent<ConfigurableInput>(), "inputModules", new BaseInputModule[]
                    { new ScooterIgnitionInput { key1Button = RewiredActions.Vehicle_Key1, key2Button = RewiredActions.Vehicle_Key2 },
                    // a rig with seat sensors: its handlebar and the rider's lean steer through the lean controller
                    new MotorBikeHandleBarInput { inputActionId = RewiredActions.Vehicle_Wheel, axisId = InputData.Steer }, new LeanInput() });
                root.AddComponent<ScooterLog>();
            });
            scooter.lightsPrefab = Lights(prefab, Scooter);
            // The motorcycle's infraction: the engine started with the kickstand down
            Resources.Register(UserVehicleHelper.InfractionsFolder + Scooter, Infractions.Filter(TellaDor.Services.Infraction.InfractionId.Kickstand));
            return scooter;
        }

        public class ScooterLog : Kinds.Log
        {
            protected override void Describe(IVehicle vehicle)
            {
                var ignition = vehicle.GetInteriorComponent<IIgnitionController>();
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "Scooter at {0:F0} s: key {1}{2}, engine {3}, speed {4:F1} km/h",
                    Time.time, ignition.KeyStatus, ignition.IsBlocked ? " (blocked)" : "", vehicle.GetInteriorComponent<IEngine>().IsWorking() ? "on" : "off",
                    vehicle.GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour()));
            }
        }
    }
}
