using System.Globalization;
using System.IO;
using SMB_Adv.Dynamics;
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
        public const string Motorcycle = "Yamaha_YBR_125";

        static MotorVehiclePieceCollection MotorcyclePieces(System.Func<string, GameObject> prefab)
        {
            var motorcycle = VppPieces(prefab, Motorcycle, UserVehicleId.Yamaha_YBR_125, MotorcyclePhysics, root =>
            {
                root.AddComponent<MotorVehicle>();
                root.AddComponent<UserVehicleMotorcycle>();
                // The rider's controls as the detectors read them
                root.AddComponent<VehicleInput>();
                var input = root.AddComponent<MotorcycleInput>();
                input.steeringWheel = new MotorcycleHandlebarInput { inputActionId = RewiredActions.Vehicle_Wheel, axisId = InputData.Steer };
                input.throttle = new ThresholdAxisInput { inputActionId = RewiredActions.Vehicle_Throttle, axisId = InputData.Throttle };
                input.clutch = new ThresholdAxisInput { inputActionId = RewiredActions.Vehicle_Clutch, axisId = InputData.Clutch };
                input.ignition = new MotorcycleIgnitionInput { key1Button = RewiredActions.Vehicle_Key1, key2Button = RewiredActions.Vehicle_Key2 };
                input.geabox = new SimpleGearInput();
                input.brakes = new MotorcycleBrakesInput();
                input.kickstand = new kickstandInput();
                input.fallOff = new FallOffInput();
                // The maneuver (the rider walking the motorcycle): up to 300 N with the kickstand up, none from 5 km/h
                var maneuver = root.AddComponent<ManeuverController>();
                SetField(maneuver, "maxForce", 300f);
                SetField(maneuver, "slope", -300f);
                SetField(root.AddComponent<ConfigurableInput>(), "inputModules", new BaseInputModule[] { new ManeuverInput() });
            });
            motorcycle.lightsPrefab = Lights(prefab, Motorcycle);
            var lights = Resources.Load<GameObject>("Vehicles/" + Motorcycle + "/Lights").transform;
            lights.gameObject.AddComponent<HandlebarElementsDescriptor>().handlebarElements = new[] { lights.Find("Position"), lights.Find("DippedBeam"), lights.Find("FullBeam") };
            return motorcycle;
        }

        // A 125 cc motorcycle of 200 kg with its rider: the handlebar, the kickstand, a five-speed sequential gearbox and
        // two wheels of 0.3 m, 1.3 m apart, the front one first; engine, brakes and steering from data/Motorcycle.json.
        static void MotorcyclePhysics(GameObject go)
        {
            go.AddComponent<Rigidbody>().mass = 200f;
            var controller = go.AddComponent<VPTwoWheelController>();
            go.AddComponent<VPPIntegration>();
            Box(go, new Vector3(0f, 0.6f, 0f), new Vector3(0.8f, 1.2f, 2f));
            go.AddComponent<Handlebar>();
            go.AddComponent<Kickstand>();
            var gearbox = go.AddComponent<GearboxController>();
            SetField(gearbox, "type", GearboxType.Manual);
            SetField(gearbox, "forwardGearCount", 5);
            SetField(gearbox, "reverseGearCount", 0);
            var wheels = new System.Collections.Generic.List<WheelsDescriptor.Axle>();
            foreach (var (name, z) in new[] { ("FrontWheel", 0.65f), ("RearWheel", -0.65f) })
            {
                var wheel = new GameObject(name);
                wheel.transform.SetParent(go.transform, false);
                wheel.transform.localPosition = new Vector3(0f, 0.3f, z);
                wheel.AddComponent<VPWheelCollider>().radius = 0.3f;
                wheels.Add(new WheelsDescriptor.Axle { leftWheel = new WheelsDescriptor.Wheel { wheel = wheel.transform } });
            }
            // The handlebar turns with the front wheel; the lights piece's headlights ride on it
            var handlebar = new GameObject("Handlebar");
            handlebar.transform.SetParent(go.transform.Find("FrontWheel"), false);
            handlebar.transform.localPosition = new Vector3(0f, 0.7f, -0.2f);
            go.AddComponent<HandlebarDescriptor>().handlebar = handlebar.transform;
            // The rider, whose body leans on a rig with seat sensors; the rider's fall
            var rider = new GameObject("Rider");
            rider.transform.SetParent(go.transform, false);
            go.AddComponent<BodyLeanDescriptor>().body = rider.transform;
            go.AddComponent<MotorcycleLean>();
            go.AddComponent<FallOffController>();
            var suspension = go.AddComponent<AnimationSuspensionDescriptor>();
            suspension.bodyTransform = go.transform;
            suspension.animator = go.AddComponent<Animator>();
            // On the network, its wheels' turn and its handlebar's pose are sent to the other stations, which switch
            // off the suspension's animation
            go.AddComponent<MotorbikeWheelDescriptor>().axles = wheels.ToArray();
            go.AddComponent<UnityEngine.Networking.NetworkIdentity>().localPlayerAuthority = true;
            NetAuthorityBehaviour.AddTo(go, typeof(MotorBikeWheelSync));
            NetAuthorityBehaviour.AddTo(go, typeof(MotorBikeHandlebarSync));
            NetAuthorityBehaviour.AddTo(go, typeof(MotorBikeSuspensionSync));
            go.AddComponent<Network.NetLog>();
            MotorcycleFileSettingsUtils.LoadFromJSON(Path.Combine(Application.dataPath, "Motorcycle.json"), controller,
                go.AddComponent<LeanController>(), go.AddComponent<HandlebarController>(), go.AddComponent<FallOffGenerator>(), go.AddComponent<CamberForceController>());
            controller.engine.frictionTorque = 2f;
        }

        // The motorcycle's part of the state log: throttle, clutch and rear brake on its physics' input, its kickstand,
        // the handlebar's steer, the heading and lean of its body, the rider's lean and fall
        static string MotorcycleState(VehicleBase bike, IKickstand kickstand)
        {
            float Input(int id) => bike.data.Get(Channel.Input, id) / 10000f;
            Transform body = bike.transform;
            var handlebar = bike.GetComponent<HandlebarDescriptor>().handlebar;
            var rider = bike.GetComponent<BodyLeanDescriptor>().body;
            return string.Format(CultureInfo.InvariantCulture, "throttle {0:F2}, clutch {1:F2}, rear brake {2:F2}, kickstand {3}, handlebar {4:F2} ({5:F0} deg, {6} lights on it), heading {7:F0} deg, lean {8:F0} deg, rider {9:F0} deg{10}",
                Input(InputData.Throttle), Input(InputData.Clutch), Input(InputData.Handbrake), kickstand.IsMounted ? "down" : "up", Input(InputData.Steer),
                Mathf.DeltaAngle(0f, handlebar.localEulerAngles.y + handlebar.parent.localEulerAngles.y), handlebar.GetComponentsInChildren<Light>(true).Length,
                Mathf.Atan2(body.forward.x, body.forward.z) * Mathf.Rad2Deg, Mathf.Asin(-body.right.y) * Mathf.Rad2Deg + 0f,
                Mathf.DeltaAngle(0f, -rider.localEulerAngles.z), bike.GetComponent<IFallOff>().IsFallOff ? ", fallen off" : "");
        }
    }
}
