using System.Collections.Generic;
using System.Globalization;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using VehicleDynamics.Input;
using VehicleDynamics.Sensor;
using VehicleFactory;
using VehiclePhysics;

namespace Host
{
    /// <summary>
    /// The vehicles of the database built on Vehicle Physics Pro, as the prefabs that the repo does not hold: the root
    /// (the user vehicle with the vehicle's dynamics, its sensors, breakdowns and input rig), the physics (the VPP
    /// controller with its wheels, gearbox controller and the program's integration) and the 3D model, which the
    /// vehicle's own factory makes (UserVehicleFactory), and its lights.
    /// </summary>
    public static partial class Vehicles
    {
        public const string Truck = "Truck_Scania_R440";

        static IEnumerable<MotorVehiclePieceCollection> VppVehicles(System.Func<string, GameObject> prefab)
        {
            var truck = VppPieces(prefab, Truck, UserVehicleId.Truck_Scania_R440, TruckPhysics, root =>
            {
                root.AddComponent<ComponentsMotorVehicle>();
                root.AddComponent<UserVehicleMotor>();
                SetField(root.AddComponent<ConfigurableInput>(), "inputModules", new BaseInputModule[]
                {
                    new VehicleKeyInput { key1Button = RewiredActions.Vehicle_Key1, key2Button = RewiredActions.Vehicle_Key2 },
                    new ThrotleInput { throtleAxis = RewiredActions.Vehicle_Throttle },
                    new BrakesInput { brakeAxis = RewiredActions.Vehicle_Brake },
                    new SteeringWheelInput { inputActionId = RewiredActions.Vehicle_Wheel },
                    new DumperVPPGearComponentInput(),
                });
            });
            truck.lightsPrefab = Lights(prefab, Truck);
            yield return truck;
        }

        /// <summary>Registers a VPP vehicle's pieces and gives its entry of the vehicle database.</summary>
        static MotorVehiclePieceCollection VppPieces(System.Func<string, GameObject> prefab, string vehicle, int id,
            System.Action<GameObject> physics, System.Action<GameObject> rootParts)
        {
            string pieces = "Vehicles/" + vehicle + "/";
            var root = prefab(pieces + "Root");
            rootParts(root);
            root.AddComponent<UserVehicleBehaviourManager>();
            root.AddComponent<SensorController>();
            root.AddComponent<FuelTank>();
            root.AddComponent<BaseBreakdownController>().breakdowns = new List<Breakdown>();
            root.AddComponent<BrakesComponent>();
            root.AddComponent<VppStateLog>();
            // The vehicle's size, for the training manager's trigger zones
            root.AddComponent<EncapsulateColliderUtility>();
            Resources.Register(pieces + "Root", root);
            var body = prefab(pieces + "Physics");
            physics(body);
            Resources.Register(pieces + "Physics", body);
            var model = prefab(pieces + "Model");
            Mesh(model);
            var cameraPivot = new GameObject("CameraPivot");
            cameraPivot.transform.SetParent(model.transform, false);
            cameraPivot.AddComponent<CameraPivotDescritor>();
            Cameras.AddPivots(cameraPivot);
            Resources.Register(pieces + "Model", model);
            return new MotorVehiclePieceCollection
            {
                id = id,
                name = vehicle,
                rootPrefab = Piece(pieces + "Root"),
                physicsPrefab = Piece(pieces + "Physics"),
                model3DPrefab = Piece(pieces + "Model"),
            };
        }

        // A two-axle truck of 18 t: a 440 hp engine, a six-speed automatic gearbox, its body's box on the vehicle's
        // layer and four wheels of 0.52 m.
        static void TruckPhysics(GameObject go)
        {
            go.AddComponent<Rigidbody>().mass = 18000f;
            var controller = go.AddComponent<VPVehicleController>();
            controller.engine.idleRpm = 600f;
            controller.engine.idleRpmTorque = 1200f;
            controller.engine.peakRpm = 1300f;
            controller.engine.peakRpmTorque = 2300f;
            controller.engine.maxRpm = 2100f;
            controller.gearbox.automaticGearUpRevs = 1700f;
            controller.gearbox.automaticGearDownRevs = 1000f;
            controller.gearbox.forwardGearRatios = new[] { 7.5f, 4.5f, 2.9f, 1.9f, 1.3f, 1f };
            controller.brakes.maxBrakeTorque = 14000f;
            controller.brakes.handbrakeTorque = 20000f;
            var integration = go.AddComponent<VPPIntegration>();
            integration.layerChanger.layerName = "Vehicle";
            var bodyBox = new GameObject("Body");
            bodyBox.transform.SetParent(go.transform, false);
            bodyBox.transform.localPosition = new Vector3(0f, 1.6f, 0f);
            var box = bodyBox.AddComponent<BoxCollider>();
            box.size = new Vector3(2.5f, 3.2f, 7.5f);
            go.AddComponent<GearboxController>();
            foreach (var (name, x, z) in new[] { ("FrontLeft", -1f, 2.5f), ("FrontRight", 1f, 2.5f), ("RearLeft", -1f, -2f), ("RearRight", 1f, -2f) })
            {
                var wheel = new GameObject(name + "Wheel");
                wheel.transform.SetParent(go.transform, false);
                wheel.transform.localPosition = new Vector3(x, 0.52f, z);
                wheel.AddComponent<VPWheelCollider>().radius = 0.52f;
            }
        }

        /// <summary>
        /// Logs the state of the trainee's VPP vehicle once a simulated second, read through the program's interfaces:
        /// engine, throttle, speed, gear and brake.
        /// </summary>
        public class VppStateLog : MonoBehaviour
        {
            int second;

            void Update()
            {
                var userVehicle = GetComponent<BaseUserVehicle>();
                if (userVehicle == null || !userVehicle.IsReady || Mathf.FloorToInt(Time.time) <= second)
                    return;
                second = Mathf.FloorToInt(Time.time);
                var vehicle = userVehicle.Dynamics;
                var engine = vehicle.GetInteriorComponent<IEngine>();
                var throttle = vehicle.GetInteriorComponent<IVehicleThrotle>();
                var rigidbody = vehicle.GetInteriorComponent<IVehicleRigidbody>();
                var gearbox = vehicle.GetInteriorComponent<IGearbox>();
                var parts = new List<string>();
                if (engine != null)
                    parts.Add(string.Format(CultureInfo.InvariantCulture, "engine {0} {1:F0} rpm", engine.IsWorking() ? "on" : "off", engine.Rpm()));
                if (throttle != null)
                    parts.Add(string.Format(CultureInfo.InvariantCulture, "throttle {0:F2}", throttle.NormalizedThrotle));
                if (rigidbody != null)
                    parts.Add(string.Format(CultureInfo.InvariantCulture, "speed {0:F1} km/h", rigidbody.SpeedInKilometersPerHour()));
                if (gearbox != null)
                    parts.Add(string.Format(CultureInfo.InvariantCulture, "gear {0} ({1})", gearbox.Gear(), gearbox.GetAutomaticMode()));
                parts.Add(string.Format(CultureInfo.InvariantCulture, "brake {0:F2}", userVehicle.VehicleBase.data.Get(Channel.Input, InputData.Brake) / 10000f));
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "VPP vehicle {0} at {1:F0} s: ", name, Time.time) + string.Join(", ", parts));
            }
        }
    }
}
