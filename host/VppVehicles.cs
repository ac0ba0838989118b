/*
 * Builds the piece collections of the vehicles that run on Vehicle Physics Pro and logs their
 * state. VppVehicles yields them one at a time: four assembled here, then those of the other
 * builders. VppPieces is the shared path each takes: it gets the Root, Physics and Model prefabs
 * under Vehicles/<name>/ from the prefab function, lets two callbacks add the vehicle's own parts,
 * adds the components every vehicle shares, registers each prefab under its path and returns a
 * collection that points at those paths. The physics methods lay out child objects through Box,
 * Wheels and VehicleJoint, and VppStateLog writes one line from whichever interior components a
 * vehicle has.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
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
    public static partial class Vehicles
    {
        public const string Truck = "Truck_Scania_R440";
        public const string Backhoe = "JCB_3CX";
        public const string Bulldozer = "CAT_D11";
        public const string CraneTruck = "MercedesBenz_Axor_3344_forestal";

        /// <summary>
        /// As an iterator, this builds nothing until enumerated; each vehicle's VppPieces call, and
        /// the registration in it, runs only when the enumeration reaches that vehicle.
        /// </summary>
        static IEnumerable<MotorVehiclePieceCollection> VppVehicles(System.Func<string, GameObject> prefab)
        {
            // The truck's body callback runs TruckPhysics and then gives it a liquid cargo with a
            // payload of 20000.
            var truck = VppPieces(prefab, Truck, UserVehicleId.Truck_Scania_R440, go =>
            {
                TruckPhysics(go);
                TruckCargo(go, VehicleDynamics.Cargo.Type.Liquid, 20000f);
            }, root =>
            {
                root.AddComponent<ComponentsMotorVehicle>();
                root.AddComponent<UserVehicleMotor>();
                // TruckInput appends CargoInput after its five base modules, so the instructor's
                // cargo buttons come last.
                TruckInput(root, new CargoInput());
                Audio.ManualShift(root);
            });
            truck.lightsPrefab = Lights(prefab, Truck);
            yield return truck;

            // The forestry truck: the truck's physics, its engine the crane's (turtle and rabbit rpm)
            var craneTruck = VppPieces(prefab, CraneTruck, UserVehicleId.MercedesBenz_Axor_3344_forestal, TruckPhysics, root =>
            {
                root.AddComponent<ComponentsSMKVehicle>();
                root.AddComponent<UserVehicleMotor>();
                root.AddComponent<EngineCraneComponent>();
                // TruckInput with no extras gives the crane truck only the five base modules; its
                // body callback is TruckPhysics alone, so unlike the truck it has no cargo.
                TruckInput(root);
            });
            craneTruck.lightsPrefab = Lights(prefab, CraneTruck);
            yield return craneTruck;

            var backhoe = VppPieces(prefab, Backhoe, UserVehicleId.JCB_3CX, BackhoePhysics, root =>
            {
                var vehicle = root.AddComponent<BackhoeLoaderVehicle>();
                root.AddComponent<UserVehicleMotor>();
                // The vehicle component's gearboxController and excavatorSettings fields are set
                // by name through SetField; the gearbox controller is added to the root in the
                // same call that hands it over.
                SetField(vehicle, "gearboxController", root.AddComponent<ConfigurableAutomaticGearboxController>());
                SetField(vehicle, "excavatorSettings", new ExcavatorBackhoeSettings());
                root.AddComponent<InclinometerController>();
                // Its turtle: held to 25 km/h while the turtle button is held
                root.AddComponent<RabbitTurtleControl>();
                // The driver's controls that the infractions read
                root.AddComponent<VehicleInput>();
                root.AddComponent<ForcefeedbackHardwareConnection>();
                // The modules cover driving, the seat, both arms, the stabilizers, hare-and-turtle
                // and cargo; the rear arm's levers use ExcavatorBackhoeInput, the same module the
                // tracked excavator uses.
                SetField(root.AddComponent<ConfigurableInput>(), "inputModules", new BaseInputModule[]
                {
                    new VehicleKeyInput { key1Button = RewiredActions.Vehicle_Key1, key2Button = RewiredActions.Vehicle_Key2 },
                    new AxisInput { inputActionId = RewiredActions.Vehicle_Throttle, axisId = InputData.Throttle },
                    new BrakesComponentInput { BrakeAxis = RewiredActions.Vehicle_Brake, HandBrakeAxis = RewiredActions.Vehicle_Handbrake },
                    new SteeringWheelInput { inputActionId = RewiredActions.Vehicle_Wheel },
                    new DumperVPPGearComponentInput(),
                    // The operator's seat (front: loader, back: excavator) and the two arms' levers
                    new BackhoeLoaderInput(),
                    new WheelLoaderInput(),
                    new ExcavatorBackhoeInput(), new StabilizersInput(),
                    new RabbitTurtleInput(),
                    // the instructor's weight buttons, which load the bucket that the operator works
                    new CargoInput(),
                });
            });
            backhoe.lightsPrefab = Lights(prefab, Backhoe);
            // Its rotary beacon on the cab's roof, where the lights controller puts the lights piece's rotary light
            var backhoeModel = Resources.Load<GameObject>("Vehicles/" + Backhoe + "/Model");
            // The model loaded just above is the one the backhoe's VppPieces call registered, so
            // this must follow that call; the beacon is a child placed 3 m up and 0.5 m forward of
            // the model's origin.
            var beacon = new GameObject("RotaryBeacon");
            beacon.transform.SetParent(backhoeModel.transform, false);
            beacon.transform.localPosition = new Vector3(0f, 3f, 0.5f);
            backhoeModel.AddComponent<SelectionRotatingLightContainerDescriptor>().selectionRotatingLightContainers.Add(beacon.transform);
            backhoeModel.AddComponent<Animator>();
            Dust(prefab, Backhoe, 1f, -1.1f);
            yield return backhoe;

            var bulldozer = VppPieces(prefab, Bulldozer, UserVehicleId.CAT_D11, BulldozerPhysics, root =>
            {
                var vehicle = root.AddComponent<BulldozerVehicle>();
                root.AddComponent<UserVehicleMotor>();
                // As on the backhoe, the gearbox controller is handed to the vehicle component
                // through SetField, here a plain GearboxController.
                SetField(vehicle, "gearboxController", root.AddComponent<GearboxController>());
                root.AddComponent<InclinometerController>();
                root.AddComponent<BulldozerRabbitTurtleControl>();
                root.AddComponent<VehicleInput>();
                // The bulldozer has no steering wheel module; its blade and ripper each have their
                // own input module.
                SetField(root.AddComponent<ConfigurableInput>(), "inputModules", new BaseInputModule[]
                {
                    new VehicleKeyInput { key1Button = RewiredActions.Vehicle_Key1, key2Button = RewiredActions.Vehicle_Key2 },
                    new AxisInput { inputActionId = RewiredActions.Vehicle_Throttle, axisId = InputData.Throttle },
                    new BrakesInput { brakeAxis = RewiredActions.Vehicle_Brake },
                    new DumperVPPGearComponentInput(),
                    new MachineryBladeInput(),
                    new RipperInput(),
                });
            });
            bulldozer.lightsPrefab = Lights(prefab, Bulldozer);
            yield return bulldozer;

            // The other builders follow in this fixed order; MilitaryPieces and HaulerPieces
            // return several collections each, so their results are yielded one by one.
            yield return MiningTruckPieces(prefab);
            yield return MotorcyclePieces(prefab);
            yield return MixerPieces(prefab);
            yield return PickupPieces(prefab);
            yield return CranePieces(prefab);
            yield return SnowPlowPieces(prefab);
            yield return BusPieces(prefab);
            yield return ArticulatedTruckPieces(prefab);
            yield return RoadTrainPieces(prefab);
            yield return ArticulatedBusPieces(prefab);
            foreach (var military in MilitaryPieces(prefab)) yield return military;
            yield return ElectricVanPieces(prefab);
            yield return ScooterPieces(prefab);
            yield return TrackedExcavatorPieces(prefab);
            yield return ForkTruckPieces(prefab);
            foreach (var hauler in HaulerPieces(prefab)) yield return hauler;
            yield return AerialPlatformPieces(prefab);
            yield return ReachStackerPieces(prefab);
            yield return VppDumperPieces(prefab);
        }

        // The truck's cockpit: key, throttle, brake, steering wheel and automatic gear lever
        static void TruckInput(GameObject root, params BaseInputModule[] more) => SetField(root.AddComponent<ConfigurableInput>(), "inputModules", new BaseInputModule[]
        {
            new VehicleKeyInput { key1Button = RewiredActions.Vehicle_Key1, key2Button = RewiredActions.Vehicle_Key2 },
            new ThrotleInput { throtleAxis = RewiredActions.Vehicle_Throttle },
            new BrakesInput { brakeAxis = RewiredActions.Vehicle_Brake },
            new SteeringWheelInput { inputActionId = RewiredActions.Vehicle_Wheel },
            new DumperVPPGearComponentInput(),
        }.Concat(more).ToArray());

        /// <summary>
        /// Each piece's path is Vehicles/&lt;name&gt;/ plus Root, Physics or Model; for Truck that
        /// is Vehicles/Truck_Scania_R440/Root and so on.
        /// </summary>
        static MotorVehiclePieceCollection VppPieces(System.Func<string, GameObject> prefab, string vehicle, int id,
            System.Action<GameObject> physics, System.Action<GameObject> rootParts)
        {
            string pieces = "Vehicles/" + vehicle + "/";
            var root = prefab(pieces + "Root");
            // The vehicle's own root components are added before the shared ones below, so they
            // come first on the root.
            rootParts(root);
            root.AddComponent<UserVehicleBehaviourManager>();
            root.AddComponent<SensorController>();
            root.AddComponent<FuelTank>();
            // The breakdown list starts empty; a builder that needs a breakdown appends it after
            // this call, as the tracked excavator does.
            root.AddComponent<BaseBreakdownController>().breakdowns = new List<Breakdown>();
            root.AddComponent<BrakesComponent>();
            root.AddComponent<VppStateLog>();
            // Each prefab is registered only after all its components are on it, and the returned
            // collection resolves the same three paths through Piece.
            Resources.Register(pieces + "Root", root);
            var body = prefab(pieces + "Physics");
            physics(body);
            // The vehicle's size around its body's box, for the training manager's trigger zones
            body.AddComponent<EncapsulateColliderUtility>();
            Resources.Register(pieces + "Physics", body);
            var model = prefab(pieces + "Model");
            Mesh(model);
            // The camera pivot is a child of the model at its origin, handed to Cameras.AddPivots
            // before the model is registered.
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
            // Automatic shifts go up at 1700 rpm and down at 1000 rpm, inside the engine's 600 to
            // 2100 rpm range.
            controller.gearbox.automaticGearUpRevs = 1700f;
            controller.gearbox.automaticGearDownRevs = 1000f;
            // Six forward ratios, from 7.5 in first to 1 in sixth.
            controller.gearbox.forwardGearRatios = new[] { 7.5f, 4.5f, 2.9f, 1.9f, 1.3f, 1f };
            controller.brakes.maxBrakeTorque = 14000f;
            controller.brakes.handbrakeTorque = 20000f;
            go.AddComponent<VPPIntegration>();
            // The box's centre is half its 3.2 m height up, so it spans 0 to 3.2 m above the
            // body's origin.
            Box(go, new Vector3(0f, 1.6f, 0f), new Vector3(2.5f, 3.2f, 7.5f));
            go.AddComponent<GearboxController>();
            // Axles 4.5 m apart (2.5 ahead, 2 behind), wheels 2 m apart across.
            Wheels(go, 1f, 2.5f, -2f, 0.52f);
        }

        // The load of a truck's body, which the instructor's buttons set (CargoInput): the Scania's tank, the road train's gravel
        static void TruckCargo(GameObject go, VehicleDynamics.Cargo.Type type, float payload)
        {
            // The cargo is created once the vehicle is ready; its width, height and length ranges
            // span 2, 2 and 5 m.
            var cargo = go.AddComponent<CargoComponent>();
            cargo.createWhenVehicleReady = true;
            cargo.settings = new VehicleDynamics.Cargo.Settings { hasCargo = true, type = type, payload = payload, middle = new Vector3(0f, 2f, -1f),
                width = new Vector2(-1f, 1f), height = new Vector2(1f, 3f), length = new Vector2(-3.5f, 1.5f) };
        }

        // A backhoe loader of 8 t: its loader arm at the front (a wheel loader control), its excavator arm on the sideshift
        // at the back, the cargo of the bucket that the operator works (the anchors of the front and back buckets).
        static void BackhoePhysics(GameObject go)
        {
            go.AddComponent<Rigidbody>().mass = 8000f;
            var controller = go.AddComponent<VPVehicleController>();
            controller.engine.idleRpm = 800f;
            controller.engine.idleRpmTorque = 300f;
            controller.engine.peakRpm = 1500f;
            controller.engine.peakRpmTorque = 500f;
            controller.engine.maxRpm = 2200f;
            // Four forward ratios, 20 down to 3.5; unlike the truck no gear-down rpm is set here.
            controller.gearbox.forwardGearRatios = new[] { 20f, 11f, 6f, 3.5f };
            controller.gearbox.automaticGearUpRevs = 1900f;
            controller.brakes.maxBrakeTorque = 8000f;
            controller.brakes.handbrakeTorque = 8000f;
            go.AddComponent<VPPIntegration>();
            Box(go, new Vector3(0f, 1.5f, 0f), new Vector3(2.3f, 3f, 5.8f));
            // Axles 1.4 m ahead and 1.1 m behind the origin, wheels 2 m apart and 0.6 m in radius.
            Wheels(go, 1f, 1.4f, -1.1f, 0.6f);
            var loader = go.AddComponent<VehiclePhysics.Specialized.WheelLoaderControl>();
            loader.boomJoint = VehicleJoint(go, "LoaderBoom", new Vector3(0f, 1.5f, 2f));
            loader.bucketJoint = VehicleJoint(loader.boomJoint.gameObject, "LoaderBucket", new Vector3(0f, 0f, 1.5f));
            loader.steeringJoint = VehicleJoint(go, "Steering", Vector3.zero);
            var excavator = go.AddComponent<VehiclePhysics.Specialized.ExcavatorControl>();
            // The rear arm is a chain of children, so its offsets add: the bucket ends 1.2 + 0.3 =
            // 1.5 m up and 2.8 + 0.3 + 2.5 + 1.8 = 7.4 m behind the origin.
            excavator.sideshiftJoint = VehicleJoint(go, "Sideshift", new Vector3(0f, 1.2f, -2.8f));
            excavator.swingJoint = VehicleJoint(excavator.sideshiftJoint.gameObject, "Swing", Vector3.zero);
            excavator.boomJoint = VehicleJoint(excavator.swingJoint.gameObject, "ExcavatorBoom", new Vector3(0f, 0.3f, -0.3f));
            excavator.stickJoint = VehicleJoint(excavator.boomJoint.gameObject, "Stick", new Vector3(0f, 0f, -2.5f));
            excavator.bucketJoint = VehicleJoint(excavator.stickJoint.gameObject, "ExcavatorBucket", new Vector3(0f, 0f, -1.8f));
            // its swing between its stops, 90 deg either way: it starts in the middle, straight back
            excavator.swingLimit = true;
            excavator.startSwingPosition = 0.5f;
            Stabilizers(go);
            // The bucket cargo starts at the front bucket's spot, (0, 1, 3.5), the same middle the
            // front anchor below gets.
            var cargo = go.AddComponent<CargoManager>();
            cargo.createWhenVehicleReady = true;
            cargo.settings = BucketCargo(new Vector3(0f, 1f, 3.5f));
            // Each anchor carries bucket-cargo settings centred on its own position, 3.5 m ahead
            // or 5 m behind, one per bucket.
            foreach (var (name, z) in new[] { ("FrontBucketAnchor", 3.5f), ("BackBucketAnchor", -5f) })
            {
                var anchor = new GameObject(name);
                anchor.transform.SetParent(go.transform, false);
                anchor.transform.localPosition = new Vector3(0f, 1f, z);
                anchor.AddComponent<CargoAnchorSwitcher>().settings = BucketCargo(anchor.transform.localPosition);
            }
        }

        // A bulldozer of 100 t on its tracks' road wheels: the blade's wheel loader control at the front, the ripper's at
        // the back.
        static void BulldozerPhysics(GameObject go)
        {
            go.AddComponent<Rigidbody>().mass = 100000f;
            var controller = go.AddComponent<VehiclePhysics.Specialized.VPBulldozerController>();
            controller.engine.idleRpm = 700f;
            controller.engine.idleRpmTorque = 2500f;
            controller.engine.peakRpm = 1400f;
            controller.engine.peakRpmTorque = 4300f;
            controller.engine.maxRpm = 1900f;
            // Three forward ratios, and the speed limiter is on at a limit of 3.2; no handbrake
            // torque is set.
            controller.gearbox.forwardGearRatios = new[] { 9f, 6f, 4f };
            controller.speedControl.speedLimiter = true;
            controller.speedControl.speedLimit = 3.2f;
            controller.brakes.maxBrakeTorque = 40000f;
            go.AddComponent<VPPIntegration>();
            Box(go, new Vector3(0f, 2.3f, 0f), new Vector3(4.5f, 4.6f, 7f));
            // Road wheels 1.6 m either side of the middle, 2.2 m ahead and behind, 0.5 m in
            // radius.
            Wheels(go, 1.6f, 2.2f, -2.2f, 0.5f);
            // Blade and ripper each get their own child object and WheelLoaderControl; the lift
            // joint sits 1 m up and 4.5 m ahead or behind, and the tilt joint is at the lift
            // joint's own origin, so the joints are named BladeLift, BladeTilt, RipperLift and
            // RipperTilt.
            foreach (var (name, z) in new[] { ("Blade", 4.5f), ("Ripper", -4.5f) })
            {
                var part = new GameObject(name);
                part.transform.SetParent(go.transform, false);
                var control = part.AddComponent<VehiclePhysics.Specialized.WheelLoaderControl>();
                control.boomJoint = VehicleJoint(part, name + "Lift", new Vector3(0f, 1f, z));
                control.bucketJoint = VehicleJoint(control.boomJoint.gameObject, name + "Tilt", Vector3.zero);
            }
        }

        /// <summary>
        /// Bucket cargo with a payload of 1500, its ranges spanning 2 m across, 0.8 m in height and
        /// 1 m in length, at the given middle.
        /// </summary>
        static VehicleDynamics.Cargo.Settings BucketCargo(Vector3 middle) => new VehicleDynamics.Cargo.Settings
        {
            hasCargo = true, type = VehicleDynamics.Cargo.Type.Bucket, payload = 1500f, middle = middle,
            width = new Vector2(-1f, 1f), height = new Vector2(0f, 0.8f), length = new Vector2(-0.5f, 0.5f),
        };

        /// <summary>
        /// The joint is a new child with its position local to the parent, since SetParent keeps
        /// local values when its second argument is false; the VPVehicleJoint is returned so
        /// callers chain the next joint onto its gameObject.
        /// </summary>
        static VPVehicleJoint VehicleJoint(GameObject parent, string name, Vector3 position)
        {
            var joint = new GameObject(name);
            joint.transform.SetParent(parent.transform, false);
            joint.transform.localPosition = position;
            return joint.AddComponent<VPVehicleJoint>();
        }

        // The body's box, on the vehicle's layer
        static void Box(GameObject go, Vector3 center, Vector3 size)
        {
            // The collider is centred on the Body child, so it reaches half of size each way from
            // center.
            var body = new GameObject("Body");
            body.transform.SetParent(go.transform, false);
            body.transform.localPosition = center;
            body.AddComponent<BoxCollider>().size = size;
        }

        // Two axles, the front one at frontZ and the rear one at rearZ, of wheels of that radius
        static void Wheels(GameObject go, float halfTrack, float frontZ, float rearZ, float radius)
        {
            // Left wheels sit at -halfTrack and right ones at +halfTrack; each wheel's centre is
            // one radius up, so its bottom reaches the body's origin height: for the truck, 0.52 m
            // up.
            foreach (var (name, x, z) in new[] { ("FrontLeft", -halfTrack, frontZ), ("FrontRight", halfTrack, frontZ), ("RearLeft", -halfTrack, rearZ), ("RearRight", halfTrack, rearZ) })
            {
                var wheel = new GameObject(name + "Wheel");
                wheel.transform.SetParent(go.transform, false);
                wheel.transform.localPosition = new Vector3(x, radius, z);
                wheel.AddComponent<VPWheelCollider>().radius = radius;
            }
        }

        /// <summary>
        /// Every vehicle built by VppPieces carries this log. Each part of the line is added only
        /// when the vehicle has the interior component it reads, so the same log serves every
        /// vehicle kind.
        /// </summary>
        public class VppStateLog : Kinds.Log
        {
            protected override void Describe(IUserVehicle user)
            {
                // The cast requires the user vehicle to be a BaseUserVehicle; VehicleBase and
                // Dynamics are read from it.
                var userVehicle = (BaseUserVehicle)user;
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
                var preselector = vehicle.GetInteriorComponent<IGearPreselector>();
                if (preselector != null && preselector.HasPreselectedGear)
                    parts.Add("preselected gear " + preselector.PreselectedGear);
                // The brake is always logged; the input channel stores it scaled by 10000, so 5000
                // prints as 0.50.
                parts.Add(string.Format(CultureInfo.InvariantCulture, "brake {0:F2}", userVehicle.VehicleBase.data.Get(Channel.Input, InputData.Brake) / 10000f));
                var aids = vehicle.GetInteriorComponent<IAids>();
                if (aids != null)
                    parts.Add(string.Format("ABS {0}, ASR {1}, ESP {2}, differential lock {3}", aids.IsAbsActive ? "on" : "off", aids.IsAsrActive ? "on" : "off",
                        aids.IsEspActive ? "on" : "off", aids.IsDifferentialLockActive ? "on" : "off"));
                var speedControl = vehicle.GetInteriorComponent<ISpeedControlDevice>();
                if (speedControl != null)
                    parts.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1} at {2:F0} km/h", speedControl.CurrentMode, speedControl.CurrentStatus, speedControl.TargetSpeedInKmH));
                var kickstand = vehicle.GetInteriorComponent<IKickstand>();
                if (kickstand != null)
                    parts.Add(MotorcycleState(userVehicle.VehicleBase, kickstand));
                parts.AddRange(MixerPickupState(userVehicle));
                var backhoe = vehicle.GetInteriorComponent<IBackhoeLoader>();
                var loader = vehicle.GetInteriorComponent<IWheelLoader>();
                var excavator = vehicle.GetInteriorComponent<IExcavator>();
                // A backhoe reports its seat and the load weight of whatever ICargo it has; other
                // vehicles print cargo only when their ICargo is a CargoComponent, with its type.
                if (backhoe != null)
                    parts.Add(string.Format(CultureInfo.InvariantCulture, "seat {0}, bucket cargo {1:F0} kg", backhoe.SeatPosition, vehicle.GetInteriorComponent<ICargo>().LoadWeight));
                else if (vehicle.GetInteriorComponent<ICargo>() is CargoComponent cargo)
                    parts.Add(string.Format(CultureInfo.InvariantCulture, "{0} cargo {1:F0} kg", cargo.Type, cargo.LoadWeight));
                if (loader != null)
                    parts.Add(string.Format(CultureInfo.InvariantCulture, "loader boom {0:F2}, bucket {1:F2}", loader.BoomPosition, loader.BucketPosition));
                var turtle = vehicle.GetInteriorComponent<IRabbitTurtleControl>();
                if (turtle != null)
                    parts.Add(turtle.CurrentMode == RabbitTurtleControl.Mode.Turtle ? "turtle" : "rabbit");
                var blade = vehicle.GetInteriorComponent<IMachineryBlade>();
                var ripper = vehicle.GetInteriorComponent<IRipper>();
                if (blade != null)
                    parts.Add(string.Format(CultureInfo.InvariantCulture, "blade lift {0:F2}, tilt {1:F2}", blade.LiftPosition, blade.TiltPosition));
                if (ripper != null)
                    parts.Add(string.Format(CultureInfo.InvariantCulture, "ripper lift {0:F2}, tilt {1:F2}", ripper.LiftPosition, ripper.TiltPosition));
                if (excavator != null)
                    parts.Add(string.Format(CultureInfo.InvariantCulture, "excavator swing {0:F2}, boom {1:F2}, stick {2:F2}, bucket {3:F2}",
                        excavator.SwingPosition, excavator.BoomPosition, excavator.ArmPosition, excavator.BucketPosition));
                parts.AddRange(StabilizersState(vehicle));
                var dumper = vehicle.GetInteriorComponent<IDumper>();
                var load = vehicle.GetInteriorComponent<ILoad>();
                // The box line needs both the dumper and a load; a load of 0.35 prints as 35 %.
                if (dumper != null && load != null)
                    parts.Add(string.Format(CultureInfo.InvariantCulture, "box {0:F2}, load {1:F0} %", dumper.DumpPosition, load.LoadValueNormalized * 100f));
                // The parts are joined with commas after the name and the time in whole seconds.
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "VPP vehicle {0} at {1:F0} s: ", name, Time.time) + string.Join(", ", parts));
            }
        }
    }
}
