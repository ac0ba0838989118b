using System.Globalization;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Input;
using VehicleDynamics.Sensor;
using VehicleFactory;
using VehiclePhysics;
using VehiclePhysics.Specialized;
using VehiclePhysics.Utility;

namespace Host
{
    public static partial class Vehicles
    {
        public const string VppDumper = "CAT_775G_VPP";

        // The mechanical dump truck on VPP's vehicle controller: VPP's dumper control (brakes, auto retarder, engine brake
        // and throttle lock) under the dumper's brakes and throttle lock, the gearbox of preselected gears (D3 to D7, D1
        // while the box is up) on the lever, and the box on VPP's keyboard example (Home raises it, End lowers it)
        static MotorVehiclePieceCollection VppDumperPieces(System.Func<string, GameObject> prefab)
        {
            var truck = VppPieces(prefab, VppDumper, UserVehicleId.CAT_775G_VPP, VppDumperPhysics, root =>
            {
                root.AddComponent<ComponentsMotorVehicle>();
                root.AddComponent<UserVehicleMotor>();
                root.AddComponent<DumperVPPComponent>();
                root.AddComponent<EngineVPPComponent>();
                root.AddComponent<InclinometerComponent>();
                SetField(root.AddComponent<DumperVPPBrakes>(), "brakesParameters", DumperBrakesParameters());
                root.AddComponent<DumperVPPGearboxComponent>();
                root.AddComponent<DumperVPPLockThrottleComponent>();
                SetField(root.AddComponent<ConfigurableInput>(), "inputModules", new BaseInputModule[]
                {
                    new VehicleKeyInput { key1Button = RewiredActions.Vehicle_Key1, key2Button = RewiredActions.Vehicle_Key2 },
                    new ThrotleInput { throtleAxis = RewiredActions.Vehicle_Throttle },
                    new SteeringWheelInput { inputActionId = RewiredActions.Vehicle_Wheel },
                    new DumperVPPGearComponentInput(),
                    new DumperBrakesComponentInput { ServiceBrakeId = RewiredActions.Vehicle_Brake },
                    new DumperVPPLockThrottleInput { lockedThrottleId = RewiredActions.Machinery_LockedThrottle },
                });
                root.AddComponent<VppDumperLog>();
            });
            truck.lightsPrefab = Lights(prefab, VppDumper);
            Resources.Register(UserVehicleHelper.InfractionsFolder + VppDumper, Infractions.Filter(TellaDor.Services.Infraction.InfractionId.HighBrakeTemperatureDriving));
            return truck;
        }

        // A truck of 60 t empty: a 1100 hp engine, a seven-speed gearbox, four wheels of 1.3 m, its box on a hinge at the
        // back and the cargo that it carries (70 t when full)
        static void VppDumperPhysics(GameObject go)
        {
            go.AddComponent<Rigidbody>().mass = 60000f;
            var controller = go.AddComponent<VPVehicleController>();
            controller.engine.idleRpm = 700f;
            controller.engine.idleRpmTorque = 3000f;
            controller.engine.peakRpm = 1300f;
            controller.engine.peakRpmTorque = 5500f;
            controller.engine.maxRpm = 2100f;
            controller.gearbox.forwardGearRatios = new[] { 4.6f, 3.4f, 2.5f, 1.9f, 1.4f, 1.05f, 0.8f };
            controller.gearbox.finalDriveRatio = 10f;
            controller.gearbox.automaticGearUpRevs = 1800f;
            controller.gearbox.automaticGearDownRevs = 1200f;
            controller.brakes.maxBrakeTorque = 60000f;
            controller.brakes.handbrakeTorque = 60000f;
            go.AddComponent<VPPIntegration>();
            Box(go, new Vector3(0f, 2.5f, 0f), new Vector3(5.5f, 5f, 10f));
            Wheels(go, 2f, 2.6f, -2.2f, 1.3f);
            var control = go.AddComponent<DumperControl>();
            control.dumpBodyJoint = VehicleJoint(go, "DumpBody", new Vector3(0f, 2.5f, -4f));
            control.extendRate = control.contractRate = 0.2f;
            go.AddComponent<VariableCargo>().loadedMass = 70000f;
            go.AddComponent<DumperExtendedControl>();
            go.AddComponent<DumperControlInput>();
        }

        // Its aids as they change: the throttle lock, the auto retarder, the retarder and rear brakes, the engine brake,
        // the box and the preselected gear
        public class VppDumperLog : MonoBehaviour
        {
            string logged;

            void LateUpdate()
            {
                var userVehicle = GetComponent<BaseUserVehicle>();
                if (userVehicle == null || !userVehicle.IsReady)
                    return;
                var vehicle = userVehicle.Dynamics;
                var control = userVehicle.VehicleBase.GetComponent<DumperExtendedControl>();
                var gearbox = (DumperVPPGearboxComponent)vehicle.GetInteriorComponent<IGearbox>();
                var brakes = vehicle.GetInteriorComponent<IDumperBrakes>();
                bool button = Rewired.ReInput.players.GetPlayer(0).GetButton(RewiredActions.Machinery_LockedThrottle);
                string state = string.Format(CultureInfo.InvariantCulture,
                    "throttle lock {0}{1}, auto retarder {2}, engine brake {3}, retarder lever {4:F1}, rear brakes {5:F1}, box {6:F1}, gear {7} ({8}), preselected D{9}",
                    vehicle.GetInteriorComponent<IDumperVPPLockThrottle>().IsThrottleLocked ? "locked" : "off", button ? " (button held)" : "",
                    control.autoRetarderControlEnabled ? "on" : "off", control.engineBrakeActive ? "on" : "off", brakes.RetarderBrake, control.effectiveRearBrakes,
                    vehicle.GetInteriorComponent<IDumper>().DumpPosition, gearbox.Gear(), gearbox.GetAutomaticMode(), gearbox.PreselectedGear);
                if (state == logged)
                    return;
                logged = state;
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "VPP dumper {0} at {1:F1} s: {2}; speed {3:F1} km/h, engine {4:F0} rpm",
                    name, Time.time, state, vehicle.GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour(),
                    vehicle.GetInteriorComponent<IEngine>().Rpm()));
            }
        }
    }
}
