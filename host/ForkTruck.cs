using System.Globalization;
using TellaDor.Services.Audio.Managers;
using TellaDor.Services.Infraction;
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
        public const string ForkTruck = "Toyota_8FG";
        public const string ForkTruckInfractionsPrefab = "Infractions/" + ForkTruck;
        public const InfractionId DrivingWithForkRaised = (InfractionId)30;

        // The Vehicle Physics Pro lift truck: the truck's cockpit with the fork's levers (ForkInput), its fork (ForkController,
        // the program's IFork) with its tines' pallet controller, and its turtle (LiftTurtleMode, Machinery_TurtleMode)
        static MotorVehiclePieceCollection ForkTruckPieces(System.Func<string, GameObject> prefab)
        {
            var truck = VppPieces(prefab, ForkTruck, UserVehicleId.Toyota_8FG, ForkTruckPhysics, root =>
            {
                root.AddComponent<ComponentsMotorVehicle>();
                root.AddComponent<UserVehicleMotor>();
                TruckInput(root, new ForkInput(), new RearCameraInput());
                root.AddComponent<RearCameraComponent>();
                root.AddComponent<ForkAudioManager>();
                root.AddComponent<Audio.SoundLog>();
                root.AddComponent<ForkTruckLog>();
            });
            truck.lightsPrefab = Lights(prefab, ForkTruck);
            Resources.Register(UserVehicleHelper.InfractionsFolder + ForkTruck, Infractions.Filter(DrivingWithForkRaised, InfractionId.DamagedLoad));
            return truck;
        }

        // Toyota 4Y engine on a torque converter of one speed, 3.6 t; the turtle holds it to half its rpm and torque
        static void ForkTruckPhysics(GameObject go)
        {
            go.AddComponent<Rigidbody>().mass = 3600f;
            var controller = go.AddComponent<VPVehicleController>();
            controller.engine.idleRpm = 750f;
            controller.engine.idleRpmTorque = 120f;
            controller.engine.peakRpm = 1800f;
            controller.engine.peakRpmTorque = 180f;
            controller.engine.maxRpm = 2600f;
            controller.gearbox.forwardGearRatios = new[] { 20f };
            controller.brakes.maxBrakeTorque = 6000f;
            controller.brakes.handbrakeTorque = 6000f;
            go.AddComponent<VPPIntegration>();
            Box(go, new Vector3(0f, 1.1f, -0.3f), new Vector3(1.2f, 2.2f, 2.4f));
            go.AddComponent<GearboxController>();
            Wheels(go, 0.5f, 0.8f, -0.9f, 0.35f);
            var turtle = go.AddComponent<LiftTurtleMode>();
            SetField(turtle, "turtleTorque", 60f);
            SetField(turtle, "turtlePeakTorque", 90f);
            SetField(turtle, "turtlePeakRPM", 900f);
            SetField(turtle, "turtleMaxRPM", 1300f);

            // The mast at the front: the side shifter carries the carriage, which lifts the tilting plate with the tines
            var fork = Part(go, "Mast", new Vector3(0f, 0f, 0.95f)).AddComponent<ForkController>();
            fork.sideShifter = Part(fork.gameObject, "SideShifter", Vector3.zero).transform;
            fork.lifter = Part(fork.sideShifter.gameObject, "Carriage", Vector3.zero).transform;
            fork.tilter = Part(fork.lifter.gameObject, "TiltPlate", Vector3.zero).transform;
            fork.forwardShifter = fork.visual = fork.tilter;
            // the tines, 1.2 m long, 0.8 m across, 5 cm thick, just off the floor
            var tines = Part(fork.tilter.gameObject, "Tines", new Vector3(0f, 0.05f, 0.65f));
            tines.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.05f, 1.2f);
            fork.palletController = tines.AddComponent<ForkPalletController>();
            // the fork's camera on the tilting plate, looking along the tines, shown while its button is held
            var camera = Part(fork.tilter.gameObject, "ForkCamera", new Vector3(0f, 0.3f, 0.2f)).AddComponent<Camera>();
            go.AddComponent<AuxCamerasDescriptor>().AuxCameras = new System.Collections.Generic.List<AuxCameraInfo> { new AuxCameraInfo { AuxCamera = camera } };
        }

        // Its HUD screen: the fork camera's frame
        internal static void ForkTruckScreen()
        {
            Kinds.Screen(ForkTruck, screen =>
            {
                var (panel, images) = RearCamera.Panel(screen, "ForkCamera", "Fork camera on the lift truck's screen");
                panel.AddComponent<TellaDor.HUD.HDES_FrontCamera>().FrontCameraFramesImages = new System.Collections.Generic.List<TellaDor.HUD.HDES_AuxCameraInfo.CameraFrameImages> { images };
                panel.AddComponent<TellaDor.HUD.HCOM_FrontCamera>();
            });
        }

        static GameObject Part(GameObject parent, string name, Vector3 position)
        {
            var part = new GameObject(name);
            part.transform.SetParent(parent.transform, false);
            part.transform.localPosition = position;
            return part;
        }

        // Its detectors, in an infractions prefab of its own: the other machines have no fork for them to read
        internal static void ForkTruckInfractions(System.Func<string, GameObject> prefab)
        {
            var root = prefab(ForkTruckInfractionsPrefab);
            root.AddComponent<TellaDor.Services.Infraction.Infractions>();
            Infractions.Detector<DrivingWithForkRaisedInfraction>(root, DrivingWithForkRaised, Category.Security);
            Infractions.Detector<DamagedLoadInfraction>(root, InfractionId.DamagedLoad, Category.Security);
            Resources.Register(ForkTruckInfractionsPrefab, root);
        }

        // The yard of its exercise: a pallet on the floor 7.6 m ahead, and a rack 14 m ahead
        internal static void ForkTruckYard(string machine)
        {
            if (machine != ForkTruck)
                return;
            var yard = new GameObject("ForkTruckYard");
            var pallet = Part(yard, "Pallet", new Vector3(0f, 0.07f, 7.6f));
            pallet.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.14f, 1.2f);
            pallet.AddComponent<Rigidbody>().isKinematic = true;
            pallet.AddComponent<PalletController>();
            pallet.AddComponent<MultiTag>().Tags.Add(Tags.Box);
            pallet.AddComponent<PalletOnTines>();
            var rack = Part(yard, "Rack", new Vector3(0f, 0f, 14f));
            rack.AddComponent<MultiTag>().Tags.Add(Tags.Furniture);
            Part(rack, "Upright", new Vector3(0f, 1.5f, 0f)).AddComponent<BoxCollider>().size = new Vector3(2.4f, 3f, 0.2f);
        }

        // The engine stand-in has no contact forces: the pallet on the lifted tines rides on them, as their friction would
        // carry it, and rests on the floor again when they lower
        public class PalletOnTines : MonoBehaviour
        {
            // The openings under its deck, where the tines go in
            const float Opening = 0.11f;
            ForkPalletController tines;
            BoxCollider tinesBox;
            Vector3 floor, offset;
            bool carried, up;

            void Start()
            {
                floor = transform.position;
                GetComponent<PalletController>().OnPalletHitOnGroundOrFurniture += collision => Debug.Log(string.Format(CultureInfo.InvariantCulture,
                    "Pallet at {0:F1} s: hits {1}, {2:F2} m up", Time.time, collision.gameObject.name, transform.position.y - floor.y));
            }

            void FixedUpdate()
            {
                if (tines == null)
                {
                    tines = FindObjectOfType<ForkPalletController>();
                    if (tines == null)
                        return;
                    tinesBox = tines.GetComponent<BoxCollider>();
                    tines.OnPalletIn += pallet =>
                    {
                        if (pallet != gameObject)
                            return;
                        carried = true;
                        offset = transform.position - tinesBox.bounds.center;
                        Log("the tines in");
                    };
                    tines.OnPalletOut += () => { carried = false; Log("the tines out"); };
                }
                var box = tinesBox.bounds;
                float lift = box.max.y - (floor.y - GetComponent<BoxCollider>().bounds.extents.y + Opening);
                if (!carried || (lift <= 0f && !up))
                    return;
                // It moves with the tines, which hold it from below
                if (lift > 0f)
                    transform.position = new Vector3(box.center.x + offset.x, floor.y + lift, box.center.z + offset.z);
                if (lift > 0f != up)
                {
                    up = lift > 0f;
                    Log(up ? "leaves the floor on the tines" : "rests on the floor");
                }
            }

            void Log(string what) => Debug.Log(string.Format(CultureInfo.InvariantCulture, "Pallet at {0:F1} s: {1}, {2:F2} m up", Time.time, what, transform.position.y - floor.y));
        }

        public class ForkTruckLog : Kinds.Log
        {
            protected override void Describe(IVehicle vehicle)
            {
                var fork = vehicle.GetInteriorComponent<IFork>();
                var engine = vehicle.VehicleBase.GetComponent<VPVehicleController>().engine;
                var tines = fork.GetPalletController().transform.position;
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "Fork truck at {0:F0} s: fork lift {1:F2} m, tilt {2:F1} deg{3}, tines at ({4:F1}, {5:F2}, {6:F1}), engine max {7:F0} rpm, {8:F0} Nm, speed {9:F1} km/h",
                    Time.time, fork.Lift, fork.Tilt, fork.IsMoving() ? " (" + fork.GetMovement() + ")" : "", tines.x, tines.y, tines.z, engine.maxRpm, engine.peakRpmTorque,
                    vehicle.VehicleRigidbody.SpeedInKilometersPerHour()));
            }
        }
    }
}
