using System.Collections.Generic;
using System.Linq;
using AGXUnity;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Input;
using VehicleDynamics.Sensor;
using VehicleFactory;

namespace Host
{
    public static partial class Vehicles
    {
        public const string Excavator = "CAT_374";
        public const string WheelLoader = "CAT_982XE";
        public const string Dozer = "CAT_D6XE";
        public const string SkidSteer = "CAT_246";

        /// <summary>
        /// Lights are loaded by each machine's name only as enumeration reaches that machine, so a
        /// consumer that stops early loads no lights for the rest.
        /// </summary>
        static IEnumerable<MotorVehiclePieceCollection> Machines(System.Func<string, GameObject> prefab)
        {
            foreach (var machine in MachinePieces(prefab))
            {
                machine.lightsPrefab = Lights(prefab, machine.name);
                yield return machine;
            }
        }

        /// <summary>
        /// This is an iterator, so every step runs lazily and again on each enumeration, the camera
        /// call included.
        /// </summary>
        static IEnumerable<MotorVehiclePieceCollection> MachinePieces(System.Func<string, GameObject> prefab)
        {
            // The order of the yields is the order in which machines come out.
            yield return Pieces(prefab, Excavator, UserVehicleId.CAT_374, ExcavatorPhysics,
                Rig(new ExcavatorComponentInput(), new TracksComponentInput()));
            var loader = Pieces(prefab, WheelLoader, UserVehicleId.CAT_982XE, WheelLoaderPhysics,
                Rig(new XEThrottleComponentInput { ThrottleAxis = RewiredActions.Vehicle_Throttle }, XEBrakesInput(),
                    new XEGearComponentInput(), new SteerComponentInput { WheelAxis = RewiredActions.Vehicle_Wheel },
                    new WheelLoaderComponentInput(), new DumperLoadInput(), new WheelLoaderXEComponentInput()));
            // This runs after the loader's pieces are built and before they are yielded, and only
            // when enumeration reaches the loader.
            Cameras.FollowBucket(Resources.Load<GameObject>("Vehicles/" + WheelLoader + "/Physics"));
            yield return loader;
            yield return Pieces(prefab, Dozer, UserVehicleId.CAT_D6XE, DozerPhysics,
                Rig(new DozerThrottleComponentInput(), XEBrakesInput(),
                    new XEGearComponentInput(), new DozerSidewaysComponentInput(), new DozerBladeComponentInput(),
                    new RipperComponentInput(), new FrontCameraInput()));
            yield return Pieces(prefab, SkidSteer, UserVehicleId.CAT_246, SkidSteerPhysics,
                Rig(new ThrotleComponentInput { ThrotleAxis = RewiredActions.Vehicle_Throttle }, XEBrakesInput(),
                    new TracksComponentInput(), new WheelLoaderComponentInput()));
            yield return Pieces(prefab, Grader, UserVehicleId.CAT_120_Motograder, GraderPhysics, GraderRig());
            yield return LowProfilePieces(prefab);
            yield return RoadWheelsExcavatorPieces(prefab);
            yield return Backhoe428Pieces(prefab);
            yield return MiningShovelPieces(prefab);
            yield return JungheinrichPieces(prefab);
        }

        // The machine's root: its input rig (the key, then the machine's own modules) and the log of its state
        static System.Action<GameObject> Rig(params BaseInputModule[] modules) => root =>
        {
            // Prepend puts the key module first, ahead of the machine's own. The machine modules
            // are created once per Rig call, so running one returned action on two roots would
            // give both the same instances; only the key module is new each time.
            SetField(root.AddComponent<ConfigurableInput>(), "inputModules", modules.Prepend(
                new VehicleKeyInput { key1Button = RewiredActions.Vehicle_Key1, key2Button = RewiredActions.Vehicle_Key2 }).ToArray());
            root.AddComponent<StateLog>();
        };

        /// <summary>
        /// A new instance per call, so no two machines share brake input.
        /// </summary>
        static XEBrakesComponentInput XEBrakesInput() =>
            new XEBrakesComponentInput { BrakeAxis = RewiredActions.Vehicle_Brake, ParkingBrakeId = RewiredActions.Vehicle_HandbrakeParking };

        // The CAT 374 tracked excavator: the chassis rolls on its two sprockets, driven through the torque converter,
        // the gear of the throttle wheel and a clutch and gear a side; the upper structure swings on a hinge, and the
        // boom, stick and bucket cylinders move the arm.
        static GameObject ExcavatorPhysics(GameObject go)
        {
            // The chassis weighs 75000 kg; everything below hangs under the returned FakeVehicle.
            var fake = Frame(go, out var chassis, 75000f);
            // The tracks 3.4 m apart
            var leftSprocket = Axle(fake, "LeftSprocket", Wheel(fake, "LeftTrackSprocket", 0.45f, -1.7f), chassis);
            var rightSprocket = Axle(fake, "RightSprocket", Wheel(fake, "RightTrackSprocket", 0.45f, 1.7f), chassis);
            // Built with Joint, not Ranged, so no range is set here on the swing or the bucket
            // hinge.
            var swing = Joint(fake, ConstraintType.Hinge, "Swing");
            // Cylinder travel in metres: boom 0 to 1.8, stick 0 to 2.0, bucket 0 to 1.4.
            var boom = Cylinder(fake, "BoomCylinder", 0f, 1.8f);
            var stick = Cylinder(fake, "StickCylinder", 0f, 2.0f);
            var bucket = Cylinder(fake, "BucketCylinder", 0f, 1.4f);

            var machine = new GameObject("Excavator");
            machine.transform.SetParent(go.transform, false);
            machine.AddComponent<HydraulicLock>();
            var gearbox = machine.AddComponent<ExcavatorGearBox>();
            // The throttle wheel's gear: from 200 (slowest) to 100
            gearbox.minGearRatio = 100f;
            gearbox.maxGearRatio = 200f;
            var drivetrain = machine.AddComponent<ExcavatorDriveTrain>();
            // Idle 700 rpm, maximum power at 1800 rpm, top speed 5 km/h.
            DriveTrain(drivetrain, 700, 1800, 0.018, 5f, chassis);
            // The names given to SetField must match the component's own fields.
            SetField(drivetrain, "_leftSprocket", leftSprocket);
            SetField(drivetrain, "_rightSprocket", rightSprocket);
            // The throttle reference runs from 0.5 to 1.
            drivetrain.minThrottleReference = 0.5f;
            drivetrain.maxThrottleReference = 1f;

            var arm = machine.AddComponent<ExcavatorController>();
            SetField(arm, "SwingHinge", swing);
            SetField(arm, "BoomPrismatic", boom);
            SetField(arm, "StickPrismatic", stick);
            SetField(arm, "BucketPrismatic", bucket);
            // The arm's hinges, whose angles the controller reads as the boom's, stick's and bucket's positions
            SetField(arm, "_boomHinge", ArmHinge(fake, chassis, boom, "BoomHinge", -1.0f));
            SetField(arm, "_stickHinge", ArmHinge(fake, chassis, stick, "StickHinge", -1.2f));
            SetField(arm, "_bucketHinge", Joint(fake, ConstraintType.Hinge, "BucketHinge"));
            return go;
        }

        // The CAT D6 XE dozer: six road wheels a side on the power line through the torque converter, the XE gearbox's
        // gear and a clutch a side; the blade lifts, tilts and turns on its joints, the ripper lifts and tilts.
        static GameObject DozerPhysics(GameObject go)
        {
            var fake = Frame(go, out var chassis, 23000f);
            var machine = new GameObject("Dozer");
            machine.transform.SetParent(go.transform, false);
            machine.AddComponent<HydraulicLock>();
            machine.AddComponent<RabbitTurtleComponent>();
            machine.AddComponent<RabbitTurtleController>();
            machine.AddComponent<XEBrakes>();
            machine.AddComponent<XEThrottle>();
            // The front view's camera, off until the cab's button shows it
            var frontCamera = new GameObject("FrontCamera").AddComponent<Camera>();
            frontCamera.transform.SetParent(machine.transform, false);
            frontCamera.gameObject.SetActive(false);
            // The camera is created inactive above; this component only gets the reference.
            SetField(machine.AddComponent<FrontCameraComponent>(), "frontCamera", frontCamera);
            var gearbox = machine.AddComponent<DozerGearBox>();
            // Three forward and three reverse speeds, gear and final drive together, on 0.4 m road wheels
            SetField(gearbox, "fGearRatios", new[] { 60f, 35f, 22f });
            // Each reverse ratio is lower than its forward one, so each reverse speed is slightly
            // faster. At 1750 rpm the third forward ratio, 22, turns a 0.4 m road wheel at about
            // 80 rpm, about 12 km/h.
            SetField(gearbox, "rGearRatios", new[] { 50f, 30f, 20f });
            // The gears' numbers, which the gearbox logs and averages
            SetField(gearbox, "gears", new[] { 1f, 2f, 3f });
            var steering = machine.AddComponent<ExcavatorWheelsSteering>();
            // The dozer has no steered wheels; the chained assignment gives front and back the
            // same empty array.
            steering.leftFrontCylindricalJoint = steering.leftbackCylindricalJoint = new Constraint[0];
            steering.rightFrontCylindricalJoint = steering.rightbackCylindricalJoint = new Constraint[0];
            var drivetrain = machine.AddComponent<DozerDriveTrain>();
            // Idle 800 rpm, maximum power at 1750 rpm, top speed 11 km/h.
            DriveTrain(drivetrain, 800, 1750, 0.0093, 11f, chassis);
            // Side sets the six wheels of a side at z 1.25, 0.75, 0.25, -0.25, -0.75 and -1.25,
            // centred on the chassis; the sides sit 2 m apart.
            SetField(drivetrain, "leftWheels", Side(fake, chassis, "LeftRoadWheel", 0.4f, -1f));
            SetField(drivetrain, "rightWheels", Side(fake, chassis, "RightRoadWheel", 0.4f, 1f));
            drivetrain.leftTrackAnim = new GameObject("LeftTrack").AddComponent<Animator>();
            drivetrain.leftTrackAnim.transform.SetParent(fake.transform, false);
            drivetrain.rightTrackAnim = new GameObject("RightTrack").AddComponent<Animator>();
            drivetrain.rightTrackAnim.transform.SetParent(fake.transform, false);

            var blade = machine.AddComponent<DozerBladeController>();
            SetField(blade, "BladeLiftPrismatic", Cylinder(fake, "BladeLiftCylinder", 0f, 1.2f));
            SetField(blade, "BladeTiltHinge", Limited(fake, "BladeTilt", -0.2f, 0.2f));
            SetField(blade, "BladeRotationHinge", Limited(fake, "BladeRotation", -0.4f, 0.4f));
            SetField(blade, "BladeInclinationHinge", Limited(fake, "BladeInclination", -0.2f, 0.2f));
            var shovel = new GameObject("BladeShovel");
            shovel.transform.SetParent(fake.transform, false);
            SetField(blade, "_bladeShovel", shovel.AddComponent<AGXUnity.Model.DeformableTerrainShovel>());
            // One hinge goes to both the blade and the ripper controllers, so both read the same
            // joint.
            var ripperHinge = Joint(fake, ConstraintType.Hinge, "RipperHinge");
            SetField(blade, "_ripperLiftHinge", ripperHinge);
            var ripper = machine.AddComponent<RipperController>();
            SetField(ripper, "RipperLiftPrismatic", Cylinder(fake, "RipperLiftCylinder", 0f, 0.8f));
            SetField(ripper, "RipperTiltPrismatic", Cylinder(fake, "RipperTiltCylinder", 0f, 0.5f));
            SetField(ripper, "_ripperLiftHinge", ripperHinge);
            SetField(ripper, "_ripperTiltHinge", Joint(fake, ConstraintType.Hinge, "RipperTiltHinge"));
            return go;
        }

        // Six wheels on one side (x across the chassis), 0.5 m apart, each on its axle joined to the chassis (a
        // drivetrain's side, gear by gear)
        static Constraint[] Side(GameObject fake, RigidBody chassis, string side, float radius, float x) => Enumerable.Range(0, 6)
            .Select(i => Axle(fake, side + "Axle" + i, Wheel(fake, side + i, radius, x, 1.25f - 0.5f * i), chassis)).ToArray();

        // The CAT 246 skid-steer loader: its wheels, six a side as its drivetrain drives them, each side through its own
        // clutch and gear; the loader arm by the wheel loader's controller.
        static GameObject SkidSteerPhysics(GameObject go)
        {
            // The chassis weighs 4000 kg.
            var fake = Frame(go, out var chassis, 4000f);
            var machine = new GameObject("SkidSteer");
            machine.transform.SetParent(go.transform, false);
            machine.AddComponent<HydraulicLock>();
            machine.AddComponent<RabbitTurtleComponent>();
            machine.AddComponent<RabbitTurtleController>();
            machine.AddComponent<XEBrakes>();
            var gearbox = machine.AddComponent<SkidSteerGearBox>();
            // Gear and final drive together on 0.4 m wheels: about 12 km/h in hare and 8 km/h in turtle at 2500 rpm
            SetField(gearbox, "hareGearRatio", 32f);
            // The turn ratios are higher, so turning is slower: at 2500 rpm a ratio of 45 gives
            // about 8.4 km/h and 60 about 6.3 km/h.
            SetField(gearbox, "hareTurnGearRatio", 45f);
            SetField(gearbox, "turtleGearRatio", 48f);
            SetField(gearbox, "turtleTurnGearRatio", 60f);
            SetField(gearbox, "gearChangeSpeed", 1f);
            var drivetrain = machine.AddComponent<SkidSteerLoaderDriveTrain>();
            // The 12 km/h top speed matches the hare ratio at 2500 rpm.
            DriveTrain(drivetrain, 1000, 2500, 0.0033, 12f, chassis);
            // The sides stand at x ±0.8, 1.6 m apart.
            SetField(drivetrain, "leftWheels", Side(fake, chassis, "LeftWheel", 0.4f, -0.8f));
            SetField(drivetrain, "rightWheels", Side(fake, chassis, "RightWheel", 0.4f, 0.8f));

            var arm = machine.AddComponent<SkidSteerLoaderController>();
            // The boom on its cylinder; the bucket tilts on its hinge
            var boom = Cylinder(fake, "BoomCylinder", 0f, 0.9f);
            SetField(arm, "BoomPrismatic", boom);
            SetField(arm, "_boomHinge", ArmHinge(fake, chassis, boom, "BoomHinge", -1.2f));
            SetField(arm, "_bucketHinge", Limited(fake, "BucketTilt", -0.8f, 0.8f));
            // The bucket's reach does not change with the boom here: its limits are the hinge's range.
            foreach (var curve in new[] { "bucketMinRangeCurve", "bucketMinValueCurve" })
                SetField(arm, curve, AnimationCurve.Linear(-90f, -0.8f, 90f, -0.8f));
            // Each curve is flat from -90 to 90, so both limits are constant at ±0.8 across that
            // span.
            foreach (var curve in new[] { "bucketMaxRangeCurve", "bucketMaxValueCurve" })
                SetField(arm, curve, AnimationCurve.Linear(-90f, 0.8f, 90f, 0.8f));
            return go;
        }

        // A hinge that turns between its limits (rad)
        static Constraint Limited(GameObject parent, string name, float min, float max) => Ranged(parent, ConstraintType.Hinge, name, min, max);

        // The CAT 982 XE wheel loader: four wheels on the power line through the XE gearbox's clutch and progressive
        // gear; the front frame steers on its articulation hinge; the boom and bucket cylinders move the loader arm.
        static GameObject WheelLoaderPhysics(GameObject go)
        {
            // The chassis weighs 45000 kg.
            var fake = Frame(go, out var chassis, 45000f);
            // The front frame turns on the articulation, halfway between the axles
            var articulation = Steer(Limited(fake, "Steer", -0.7f, 0.7f), Body(fake, "FrontFrame"), chassis, 90f);
            var boom = Cylinder(fake, "BoomCylinder", 0f, 1.6f);
            var bucket = Cylinder(fake, "BucketCylinder", 0f, 1.2f);

            var machine = new GameObject("WheelLoader");
            machine.transform.SetParent(go.transform, false);
            machine.AddComponent<HydraulicLock>();
            machine.AddComponent<InclinometerAGX>();
            // Gear and final drive together, forward and reverse: about 40 km/h at the top at 1800 rpm on 0.95 m tyres.
            // its XE gearbox shifts its ratio progressively, the faster the farther the gear
            XEWheels<WheelLoaderDriveTrain, ProgressiveGearBox>(fake, machine, chassis, new[] { 60f, 35f, 22f, 16f }, new[] { 60f, 35f }, Engine(700, 1800, 0.013), 0.95f);

            machine.AddComponent<SteerSingleHingeAGX>().SteerHinge = articulation;
            var arm = machine.AddComponent<WheelLoaderXEController>();
            SetField(arm, "BoomPrismatic", boom);
            SetField(arm, "BucketPrismatic", bucket);
            SetField(arm, "_boomHinge", ArmHinge(fake, chassis, boom, "BoomHinge", -0.8f));
            // The boom's angles (deg) at the ends of its cylinder, which its kick-out's saved places scale
            SetField(arm, "_boomMinValue", 0f);
            // 0.8 rad is about 45.8 deg.
            SetField(arm, "_boomMaxValue", 0.8f * Mathf.Rad2Deg);
            SetField(arm, "_bucketHinge", Bucket(fake, chassis, bucket, machine));
            // The bucket's reach does not change with the boom here: its limit is the cylinder's travel.
            SetField(arm, "bucketMaxRangeCurve", AnimationCurve.Linear(-90f, 1.2f, 90f, 1.2f));
            // The bucket's reach runs from 0 to 1.2, the cylinder's travel.
            SetField(arm, "bucketMinValueCurve", AnimationCurve.Linear(-90f, 0f, 90f, 0f));
            SetField(arm, "bucketMaxValueCurve", AnimationCurve.Linear(-90f, 1.2f, 90f, 1.2f));
            return go;
        }

        // The XE gearbox (its forward and reverse ratios), throttle and brakes, and the drive train that turns four wheels of
        // this radius, the axles 3.8 m apart and the wheels 2.4 m across, up to 40 km/h
        static void XEWheels<T, G>(GameObject fake, GameObject machine, RigidBody chassis, float[] forward, float[] reverse,
            CombustionParametersScriptableObject engine, float radius) where T : WheelLoaderDriveTrain where G : XEGearBox
        {
            var gearbox = machine.AddComponent<G>();
            SetField(gearbox, "fGearRatios", forward);
            SetField(gearbox, "rGearRatios", reverse);
            machine.AddComponent<XEThrottle>();
            machine.AddComponent<XEBrakes>();
            var drivetrain = machine.AddComponent<T>();
            // The drive train is set to take external input.
            SetField(drivetrain, "allowExternalInput", true);
            // DriveTrain builds its own parameters object from these numbers; the engine passed in
            // is only read.
            DriveTrain(drivetrain, engine.idleRPM, engine.maxPowerRPM, engine.displacementVolume, 40f, chassis);
            foreach (var wheel in new[] { "FrontLeft", "FrontRight", "BackLeft", "BackRight" })
                SetField(drivetrain, "_" + char.ToLower(wheel[0]) + wheel.Substring(1) + "HingeGO", Axle(fake, wheel + "Axle",
                    Wheel(fake, wheel + "Wheel", radius, wheel.EndsWith("Left") ? -1.2f : 1.2f, wheel.StartsWith("Front") ? 1.9f : -1.9f), chassis));
        }

        // A machine of components: under its FakeVehicle the chassis (of this mass) that gives its rigidbody, its
        // inclinometer, its sensors and its body mesh.
        static GameObject Frame(GameObject go, out RigidBody chassis, float mass)
        {
            go.AddComponent<ConfigurableVehicle>();
            var fake = new GameObject("FakeVehicle");
            fake.transform.SetParent(go.transform, false);
            chassis = Body(fake, "Chassis");
            // AGXUnity applies the user value only once UseDefault is off; otherwise the chassis
            // keeps its default mass.
            chassis.MassProperties.Mass.UserValue = mass;
            chassis.MassProperties.Mass.UseDefault = false;
            // MiningShovelPhysics finds the chassis again through this transform.
            go.AddComponent<AlgoryxInternalInterfaces>().AlgoryxPhysicsRigidbody = chassis.transform;
            go.AddComponent<InclinometerAGX>();
            go.AddComponent<SensorController>();
            Mesh(go);
            return fake;
        }

        // A drive train's engine, its rpm range (the engine's idle to its maximum power), its top speed (km/h) and the
        // body that it moves
        static void DriveTrain(Component drivetrain, double idle, double maxPower, double displacement, float maxSpeed, RigidBody chassis)
        {
            SetField(drivetrain, "_parameters", Engine(idle, maxPower, displacement));
            // The drive train's rpm range is the engine's, from idle to maximum power, cast to
            // float.
            SetField(drivetrain, "_minRPM", (float)idle);
            SetField(drivetrain, "_maxRPM", (float)maxPower);
            SetField(drivetrain, "rpmAnimModifier", 0.5f);
            SetField(drivetrain, "maxSpeed", maxSpeed);
            SetField(drivetrain, "_bodyRigidbody", chassis);
        }

        static CombustionParametersScriptableObject Engine(double idle, double maxPower, double displacement)
        {
            // A fresh instance on every call, not a shared asset, so each drive train gets its own
            // parameters.
            var engine = ScriptableObject.CreateInstance<CombustionParametersScriptableObject>();
            engine.idleRPM = idle;
            engine.maxPowerRPM = maxPower;
            engine.displacementVolume = displacement;
            return engine;
        }

        // A hydraulic cylinder: moved by its target speed between its limits (m)
        static Constraint Cylinder(GameObject parent, string name, float min, float max) => Ranged(parent, ConstraintType.Prismatic, name, min, max);

        static Constraint Ranged(GameObject parent, ConstraintType type, string name, float min, float max)
        {
            var joint = Joint(parent, type, name);
            // The controller is fetched twice; both calls refer to the same range controller of
            // the joint.
            joint.GetController<RangeController>().Range = new AGXUnity.RangeReal(min, max);
            // The range is given first and then switched on, so the joint's travel is held between
            // min and max.
            joint.GetController<RangeController>().Enable = true;
            return joint;
        }
    }
}
