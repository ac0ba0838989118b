using System.Globalization;
using AGXUnity;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Input;
using VehicleFactory;

namespace Host
{
    public static partial class Vehicles
    {
        // The CAT 428 AGX backhoe loader; the product has no id of its own for it (see README)
        public const string Backhoe428 = "JCB_409B";

        static MotorVehiclePieceCollection Backhoe428Pieces(System.Func<string, GameObject> prefab)
        {
            // Its free practice scores the wheel loaders' infraction (driving with the loader's boom raised)
            Resources.Register(UserVehicleHelper.InfractionsFolder + Backhoe428, Infractions.Filter(TellaDor.Services.Infraction.InfractionId.DrivingWithShovelRaisedAGX));
            return Pieces(prefab, Backhoe428, UserVehicleId.JCB_409B, Backhoe428Physics, root =>
            {
                Rig(new XEThrottleComponentInput { ThrottleAxis = RewiredActions.Vehicle_Throttle }, XEBrakesInput(),
                    new XEGearComponentInput(), new SteerComponentInput { WheelAxis = RewiredActions.Vehicle_Wheel },
                    new WheelLoaderComponentInput(), new ExcavatorComponentInput(), new BackhoeLoaderModeInput(),
                    new StabilizersComponentInput(), new ExcavatorLoaderInput(), new DumperLoadInput())(root);
                Object.DestroyImmediate(root.GetComponent<StateLog>());
                root.AddComponent<Backhoe428Log>();
            });
        }

        // Four wheels on the power line through the XE gearbox; the front axle steers; the loader's arm at the front and
        // its bucket that opens, the excavator's arm at the back, two stabiliser legs; the operator's seat turns
        // between them.
        static GameObject Backhoe428Physics(GameObject go)
        {
            var fake = Frame(go, out var chassis, 8000f);
            var machine = new GameObject("BackhoeLoader");
            machine.transform.SetParent(go.transform, false);
            machine.AddComponent<HydraulicLock>();
            machine.AddComponent<RabbitTurtleComponent>();
            // Gear and final drive together on 0.6 m tyres; Cat C3.6: idles at 800 rpm, rated at 2200 rpm
            XEWheels<BackhoeLoaderDriveTrain, XEGearBox>(fake, machine, chassis, new[] { 70f, 40f, 24f, 13f }, new[] { 70f, 40f }, Engine(800, 2200, 0.0036), 0.6f);
            machine.AddComponent<InclinometerAGX>();
            // The front wheels' cylindrical joints, their angles by the axle's Ackerman geometry: turning about a point on
            // the rear axle's line 5.4 m left of its left wheel, the inner wheel turns 35 deg and the outer 26
            var steer = machine.AddComponent<SteerCilindricalJointAGX>();
            foreach (var side in new[] { "Left", "Right" })
            {
                var joint = Joint(fake, ConstraintType.CylindricalJoint, "Front" + side + "Steer");
                joint.GetController<LockController>(Constraint.ControllerType.Angular).Enable = true;
                SetField(steer, "angle" + side + "Wheels", joint);
            }
            var ackerman = steer.ackerman = Part(machine.transform, "Ackerman", Vector3.zero).AddComponent<AckermanAngle>();
            ackerman.leftAxisWheel = Part(ackerman.transform, "LeftAxisWheel", new Vector3(-1.2f, 0f, -1.9f)).transform;
            ackerman.leftSteeringAxisWheel = Part(ackerman.transform, "LeftSteeringAxisWheel", new Vector3(-1.2f, 0f, 1.9f)).transform;
            ackerman.rightAxisWheel = Part(ackerman.transform, "RightAxisWheel", new Vector3(1.2f, 0f, -1.9f)).transform;
            ackerman.rightSteeringAxisWheel = Part(ackerman.transform, "RightSteeringAxisWheel", new Vector3(1.2f, 0f, 1.9f)).transform;
            ackerman.turnIntRadius = Part(ackerman.transform, "TurnIntRadius", new Vector3(-6.6f, 0f, -1.9f)).transform;
            ackerman.turnExtRadius = Part(ackerman.transform, "TurnExtRadius", new Vector3(6.6f, 0f, -1.9f)).transform;
            // the editor runs it (ExecuteInEditMode): the prefab keeps the angles that its geometry gives
            typeof(AckermanAngle).GetMethod("Start", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(ackerman, null);

            var loader = machine.AddComponent<WheelLoaderController>();
            var loaderBoom = Cylinder(fake, "LoaderBoomCylinder", 0f, 1.0f);
            SetField(loader, "BoomPrismatic", loaderBoom);
            SetField(loader, "_boomHinge", ArmHinge(fake, chassis, loaderBoom, "LoaderBoomHinge", -1.2f));
            SetField(loader, "_bucketHinge", Limited(fake, "LoaderBucketTilt", -0.8f, 0.8f));
            foreach (var curve in new[] { "bucketMinRangeCurve", "bucketMinValueCurve" })
                SetField(loader, curve, AnimationCurve.Linear(-90f, -0.8f, 90f, -0.8f));
            foreach (var curve in new[] { "bucketMaxRangeCurve", "bucketMaxValueCurve" })
                SetField(loader, curve, AnimationCurve.Linear(-90f, 0.8f, 90f, 0.8f));
            var clam = Body(fake, "Clam");
            var clamHinge = Limited(fake, "ClamHinge", 0f, 0.9f);
            clamHinge.AttachmentPair.ReferenceObject = clam.gameObject;
            clamHinge.AttachmentPair.ConnectedObject = chassis.gameObject;
            var openable = machine.AddComponent<ExcavatorOpenableBucket>();
            SetField(openable, "OpeningHinge", clamHinge);
            SetField(openable, "frontBucket", clam.transform);
            // The clam's piston, which follows it
            Part(clam.transform, "ClamPiston", Vector3.zero).AddComponent<global::Assets.tellador.CommonTools.Utils.Bucket.OpenBucketPiston>().bucket = clam.transform;

            var excavator = machine.AddComponent<ExcavatorController>();
            SetField(excavator, "_isBackhoeLoader", true);
            SetField(excavator, "SwingHinge", Limited(fake, "Swing", -1.6f, 1.6f));
            var boom = Cylinder(fake, "BoomCylinder", 0f, 1.2f);
            var stick = Cylinder(fake, "StickCylinder", 0f, 1.3f);
            SetField(excavator, "BoomPrismatic", boom);
            SetField(excavator, "StickPrismatic", stick);
            SetField(excavator, "BucketPrismatic", Cylinder(fake, "BucketCylinder", 0f, 0.9f));
            SetField(excavator, "_boomHinge", ArmHinge(fake, chassis, boom, "ExcavatorBoomHinge", -1.0f));
            SetField(excavator, "_stickHinge", ArmHinge(fake, chassis, stick, "ExcavatorStickHinge", -1.2f));
            SetField(excavator, "_bucketHinge", Joint(fake, ConstraintType.Hinge, "BucketHinge"));

            var stabilizers = machine.AddComponent<StabilizersComponent>();
            SetField(stabilizers, "LeftPrismatic", Cylinder(fake, "LeftStabilizer", 0f, 0.6f));
            SetField(stabilizers, "RightPrismatic", Cylinder(fake, "RightStabilizer", 0f, 0.6f));
            SetField(stabilizers, "contactMatWithDeformable", ScriptableObject.CreateInstance<ContactMaterial>());
            SetField(stabilizers, "contactMatWithNonDeformable", ScriptableObject.CreateInstance<ContactMaterial>());

            // The seat turns to the back: the front shovel's stabiliser (its bucket set on the ground) comes on
            var mode = machine.AddComponent<BackhoeLoaderModeComponent>();
            var frontStabilizer = Part(fake.transform, "FrontShovelStabilizer", Vector3.zero);
            frontStabilizer.SetActive(false);
            SetField(mode, "_frontShovelStabilizer", frontStabilizer);
            machine.AddComponent<ShovelManager>();
            machine.AddComponent<BackhoeCycleComponent>();
            go.AddComponent<ForcefeedbackHardwareConnection>();
            // Its two shovels: the loader's bucket (0) and the excavator's (1), each with its detector
            ShovelParameters Shovel(string name)
            {
                var bucket = Body(fake, name);
                return new ShovelParameters { deformableTerrainShovel = bucket.gameObject.AddComponent<AGXUnity.Model.DeformableTerrainShovel>(),
                    detector = bucket.gameObject.AddComponent<AGXParticlesDetector>(), SandAmountGO = Part(bucket.transform, "SandAmount", Vector3.zero), sandMounds = SandMounds(bucket.transform, 7) };
            }
            go.AddComponent<ShovelDescriptor>().shovels = new[] { Shovel("LoaderBucket"), Shovel("ExcavatorBucket") };
            // The load of the shovel in use, which the instructor's weight buttons set; the replay shows it in that shovel's mounds
            machine.AddComponent<BucketManager>();
            go.AddComponent<MultiLoadHandler>();
            Backhoe428Descriptors(go, fake);
            return go;
        }

        // The arms' parts as its model names them: the backhoe's descriptor, whose parts its sync behaviour puts on the
        // network and its recorder records, and the excavator-loader's, whose recorder and player the replay's are
        static void Backhoe428Descriptors(GameObject go, GameObject fake)
        {
            // An arm's part: its body where the host moves one, else a pivot of its own
            Transform T(string name) => (fake.transform.Find(name.Replace("Axis", "")) ?? Part(fake.transform, name, Vector3.zero).transform);
            MachineryDescriptor.Cylinder Cyl(string name) => new MachineryDescriptor.Cylinder { axis = T(name + "Axis"), piston = T(name + "Piston"), link = T(name + "Link") };
            MachineryDescriptor.Bellcrank Crank(string name) => new MachineryDescriptor.Bellcrank { axis = T(name + "Axis"), front = T(name + "Front"), bucketAxis = T(name + "BucketAxis"), bucketLink = T(name + "BucketLink") };
            var backhoe = go.AddComponent<BackhoeLoaderDescriptor>();
            backhoe.ExcavatorSideshiftAxis = T("ExcavatorSideshiftAxis");
            backhoe.ExcavatorSwingAxis = T("ExcavatorSwingAxis");
            backhoe.ExcavatorBoomAxis = T("ExcavatorBoomAxis");
            backhoe.ExcavatorStickAxis = T("ExcavatorStickAxis");
            backhoe.ExcavatorBucketAxis = T("ExcavatorBucketAxis");
            backhoe.LoaderBoomAxis = T("LoaderBoomAxis");
            backhoe.LoaderBucketAxis = T("ClamAxis");
            backhoe.LeftStabilizerAxis = T("LeftStabilizerAxis");
            backhoe.RightStabilizerAxis = T("RightStabilizerAxis");
            backhoe.ExcavatorSwingCylinder = Cyl("ExcavatorSwingCylinder");
            backhoe.ExcavatorBucketCylinder = Cyl("ExcavatorBucketCylinder");
            backhoe.ExcavatorStickCylinder = Cyl("ExcavatorStickCylinder");
            backhoe.ExcavatorBellcrank = Crank("ExcavatorBellcrank");
            backhoe.LoaderBoomCylinder = Cyl("LoaderBoomCylinder");
            backhoe.LoaderBucketCylinder = Cyl("LoaderBucketCylinder");
            backhoe.LoaderBoomBellcrank = Crank("LoaderBoomBellcrank");
            backhoe.LoaderShovelBellcrank = Crank("LoaderShovelBellcrank");
            backhoe.RotatingSeat = T("RotatingSeat");
            var loader = go.AddComponent<ExcavatorLoaderDescriptor>();
            loader.swingAxis = backhoe.ExcavatorSwingAxis;
            loader.boomAxis = backhoe.ExcavatorBoomAxis;
            loader.armAxis = backhoe.ExcavatorStickAxis;
            loader.frontBucketAxis = backhoe.LoaderBucketAxis;
            loader.rearBucketAxis = backhoe.ExcavatorBucketAxis;
            loader.boomToArmUpCylinder = backhoe.ExcavatorStickCylinder;
            loader.boomToArmDownCylinder = Cyl("BoomToArmDownCylinder");
            loader.boomToSwingCylinder = backhoe.ExcavatorSwingCylinder;
            loader.bucketToBoomCylinder = backhoe.ExcavatorBucketCylinder;
            go.AddComponent<UnityEngine.Networking.NetworkIdentity>().localPlayerAuthority = true;
            NetAuthorityBehaviour.AddTo(go, typeof(BackhoeLoaderTransformSync));
            go.AddComponent<Network.NetLog>();
        }

        // What the HUD, the sounds and the replay add to the pieces (after the vehicles)
        internal static void Backhoe428Parts()
        {
            var root = Resources.Load<GameObject>("Vehicles/" + Backhoe428 + "/Root");
            root.AddComponent<TellaDor.Services.Audio.Managers.ExcavatorLoaderShovelAudioManager>();
            root.AddComponent<Audio.SoundLog>();
            // Not its root, whose input rig would fail every frame of the replay without the physics that it starts on
            foreach (var piece in new[] { "Physics", "CameraPivot", "Lights" })
                Replay.MarkForReplay("Vehicles/" + Backhoe428 + "/" + piece);
            Kinds.Screen(Backhoe428, screen =>
            {
                var mode = Kinds.Panel<TellaDor.HUD.HDES_PI_428_BackhoeMode, TellaDor.HUD.HCOM_PI_428_BackhoeMode>(screen, "BackhoeMode");
                mode.shovelCyclesPanel = Part(mode.transform, "ShovelCycles", Vector3.zero);
                mode.excavatorCyclesPanel = Part(mode.transform, "ExcavatorCycles", Vector3.zero);
                Kinds.Panel<TellaDor.HUD.HDES_PI_428_Controls, TellaDor.HUD.HCOM_PI_428_Controls>(screen, "Controls");
                Kinds.Panel<TellaDor.HUD.HDES_PI_428_DriveTrainGear, TellaDor.HUD.HCOM_PI_428_DriveTrainGear>(screen, "DriveTrainGear");
                var cycles = Kinds.Panel<TellaDor.HUD.HDES_PI_428_Cycles, TellaDor.HUD.HCOM_PI_428_Cycles>(screen, "Cycles");
                cycles.cyclesParam = new[] { Kinds.Cycles(cycles.transform, "Loader"), Kinds.Cycles(cycles.transform, "Excavator") };
            });
        }

        public class Backhoe428Log : Kinds.Log
        {
            protected override void Describe(IVehicle vehicle)
            {
                var engine = vehicle.GetInteriorComponent<IEngine>();
                var gearbox = vehicle.GetInteriorComponent<IGearbox>();
                var mode = vehicle.GetInteriorComponent<IBackhoeLoaderMode>();
                var clam = vehicle.GetInteriorComponent<IExcavatorOpenableBucket>();
                var legs = vehicle.GetInteriorComponent<IStabilizersAGX>();
                string Joint(string name, string format, float scale) => StateLog.Angle(vehicle, name, Constraint.ControllerType.Primary, format, scale);
                string Wheel(string side) => StateLog.Angle(vehicle, "Front" + side + "Steer", Constraint.ControllerType.Angular, " " + side.ToLower() + " {0:F0} deg", Mathf.Rad2Deg);
                Debug.Log(string.Format(CultureInfo.InvariantCulture,
                    "Backhoe at {0:F0} s: seat {1}, engine {2} {3:F0} rpm, speed {4:F1} km/h, gear {5}, front wheels{15}{16}, loader boom{6}, bucket{7}, clam {8:F2}, excavator swing{9}, boom{10}, stick{11}, bucket{12}, stabilizers left {13:F2} right {14:F2}",
                    Time.time, mode.BackhoeMode, engine.IsWorking() ? "on" : "off", engine.Rpm(), vehicle.GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour(), gearbox.Gear(),
                    Joint("LoaderBoomCylinder", " {0:F2} m", 1f), Joint("LoaderBucketTilt", " {0:F0} deg", Mathf.Rad2Deg), clam.FrontBucketPosition,
                    Joint("Swing", " {0:F0} deg", Mathf.Rad2Deg), Joint("BoomCylinder", " {0:F2} m", 1f), Joint("StickCylinder", " {0:F2} m", 1f), Joint("BucketCylinder", " {0:F2} m", 1f),
                    legs.LeftPositionRatio, legs.RightPositionRatio, Wheel("Left"), Wheel("Right")));
            }
        }
    }
}
