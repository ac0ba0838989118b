/*
 * Builds the tracked excavator's three pieces through VppPieces and wires its extras around them.
 * TrackedExcavatorPieces registers an infraction filter for two ids, fills the root with the
 * excavator vehicle, motor, hare-and-turtle control and input modules, then appends a
 * high-tracks-tension breakdown to the root that VppPieces registered. TrackedExcavatorPhysics
 * gives the body its hydraulic tracked controller and a chain of arm joints.
 * TrackedExcavatorVehicle adds the tracks and arm as interior components, TrackedExcavatorParts
 * puts the two matching detectors on the shared infractions prefab, and TracksLog formats one line
 * of the machine's state.
 */
using System.Collections.Generic;
using System.Globalization;
using TellaDor.Services;
using TellaDor.Services.Bus;
using TellaDor.Services.Infraction;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using VehicleDynamics.Input;
using VehicleFactory;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace Host
{
    public static partial class Vehicles
    {
        public const string TrackedExcavator = "Hitachi_EX1200";

        // Driving with the stick out and with the cab swung off the tracks
        const InfractionId ArmExtended = (InfractionId)42, UnalignedCabin = (InfractionId)43;

        // A hydraulic excavator on Vehicle Physics Pro's tracks: its two track levers, its arm's levers, the hare and the
        // turtle of its tracks' rpm and the instructor's button of the tracks' tension
        static MotorVehiclePieceCollection TrackedExcavatorPieces(System.Func<string, GameObject> prefab)
        {
            // The filter names only the two ids declared above, which TrackedExcavatorParts also
            // gives to its two detectors.
            Resources.Register(UserVehicleHelper.InfractionsFolder + TrackedExcavator, Infractions.Filter(ArmExtended, UnalignedCabin));
            var excavator = VppPieces(prefab, TrackedExcavator, UserVehicleId.Hitachi_EX1200, TrackedExcavatorPhysics, root =>
            {
                root.AddComponent<TrackedExcavatorVehicle>();
                root.AddComponent<UserVehicleMotor>();
                root.AddComponent<TrackVehicleRabbitTurtleControl>();
                root.AddComponent<VehicleInput>();
                // BreakdownInput maps the instructor's tension action to Id.HighTracksTension, the
                // id of the breakdown appended to the root below and looked up again by TracksLog.
                SetField(root.AddComponent<ConfigurableInput>(), "inputModules", new BaseInputModule[]
                {
                    new VehicleKeyInput { key1Button = RewiredActions.Vehicle_Key1, key2Button = RewiredActions.Vehicle_Key2 },
                    new AxisInput { inputActionId = RewiredActions.Vehicle_Throttle, axisId = InputData.Throttle },
                    new TracksInput(),
                    new ExcavatorBackhoeInput(),
                    new RabbitTurtleInput(),
                    new BreakdownInput { breakdowns = new List<BaseInputModule.InputToValue> {
                        new BaseInputModule.InputToValue { actionId = RewiredActions.Breakdown_HighTracksTension, value = (int)Id.HighTracksTension } } },
                });
                root.AddComponent<TracksLog>();
            });
            // This must run after VppPieces, which creates the root's breakdown list empty and
            // registers the root under this same path; the tension breakdown is appended to that
            // list, and TracksLog finds it there by id.
            Resources.Load<GameObject>("Vehicles/" + TrackedExcavator + "/Root").GetComponent<BaseBreakdownController>().breakdowns.Add(new HighTracksTension());
            excavator.lightsPrefab = Lights(prefab, TrackedExcavator);
            return excavator;
        }

        // A 110 t excavator: its tracks 4.4 m apart on their road wheels, its arm on the swing above them, folded in to travel
        static void TrackedExcavatorPhysics(GameObject go)
        {
            go.AddComponent<Rigidbody>().mass = 110000f;
            var controller = go.AddComponent<VPHydraulicTrackedVehicleController>();
            controller.engine.idleRpm = 900f;
            controller.engine.idleRpmTorque = 2500f;
            controller.engine.peakRpm = 1500f;
            controller.engine.peakRpmTorque = 3800f;
            controller.engine.maxRpm = 1900f;
            go.AddComponent<VPPIntegration>();
            Box(go, new Vector3(0f, 2f, 0f), new Vector3(5f, 4f, 6f));
            // The road wheels sit 2.3 m ahead of and behind the middle, 0.5 m up, one per corner.
            Wheels(go, 2.2f, 2.3f, -2.3f, 0.5f);
            var arm = go.AddComponent<ExcavatorControl>();
            // Each joint is a child of the one before, so the offsets add up: the bucket ends 2 +
            // 0.5 = 2.5 m up and 1.5 + 6 + 3 = 10.5 m ahead of the body's origin.
            arm.swingJoint = VehicleJoint(go, "Swing", new Vector3(0f, 2f, 0f));
            arm.boomJoint = VehicleJoint(arm.swingJoint.gameObject, "Boom", new Vector3(0f, 0.5f, 1.5f));
            arm.stickJoint = VehicleJoint(arm.boomJoint.gameObject, "Stick", new Vector3(0f, 0f, 6f));
            arm.bucketJoint = VehicleJoint(arm.stickJoint.gameObject, "Bucket", new Vector3(0f, 0f, 3f));
            arm.startStickPosition = 0.1f;
        }

        // Its tracks (ITracks) and arm (IExcavator) on the machine's engine
        public class TrackedExcavatorVehicle : MotorVehicle
        {
            protected override void InitVehicleDependencyComponents()
            {
                // The base components come first; each new component is registered under its
                // interface before InjectVehicle hands it the vehicle.
                base.InitVehicleDependencyComponents();
                var tracks = new Tracks();
                AddInteriorComponent(typeof(ITracks), tracks);
                InjectVehicle(tracks);
                var arm = new ExcavatorSideshiftBackhoe(new ExcavatorBackhoeSettings());
                AddInteriorComponent(typeof(IExcavator), arm);
                InjectVehicle(arm);
            }
        }

        // Detectors of driving with the stick out and with the cab swung, which no other machine has
        internal static void TrackedExcavatorParts()
        {
            var infractions = Resources.Load<GameObject>(Infractions.Prefab);
            // Both detectors go on the one shared infractions prefab, under the same cast ids that
            // the filter lists, in the Security category.
            Infractions.Detector<DrivingWithExcavatorArmExtendedInfraction>(infractions, ArmExtended, Category.Security);
            Infractions.Detector<DrivingWithUnalignedCabinInfraction>(infractions, UnalignedCabin, Category.Security);
        }

        // The tracks' levers as the bus has them, their top rpm, the body's speed and heading, the arm and the tension
        public class TracksLog : Kinds.Log
        {
            protected override void Describe(TellaDor.Vehicles.IUserVehicle user)
            {
                var vehicle = user.Dynamics;
                var tracks = vehicle.GetInteriorComponent<ITracks>();
                var excavator = vehicle.GetInteriorComponent<IExcavator>();
                // The cast needs the excavator's body to be the hydraulic tracked controller that
                // TrackedExcavatorPhysics adds; maxTrackRpm and speed are read from it.
                var body = (VPHydraulicTrackedVehicleController)user.VehicleBase;
                var bus = Boot.Context.Container.Resolve<IDataBusService>();
                // The tension entry is the breakdown added in TrackedExcavatorPieces; the line
                // reports its isBrokenDown flag as high or normal.
                var tension = vehicle.GetInteriorComponent<BaseBreakdownController>().breakdowns.Find(b => b.Id == Id.HighTracksTension);
                // A bus pedal that TryRead can't read prints as a dash; blocked is tested before
                // moving; speed is scaled by 3.6 from m/s to km/h, and DeltaAngle folds the cab's
                // yaw into -180 to 180, so 350 deg prints as -10.
                Debug.Log(string.Format(CultureInfo.InvariantCulture,
                    "Tracks of {0} at {1:F0} s: engine {2}, bus left {3} right {4}, {5}, {6} {7:F0} rpm, speed {8:F1} km/h, heading {9:F0} deg, stick {10:F2}, cab {11:F0} deg, tension {12}",
                    name, Time.time, vehicle.GetInteriorComponent<IEngine>().IsWorking() ? "on" : "off",
                    bus.TryRead(DataBusKey.LeftTrackPedal, out var left) ? left.Value : "-", bus.TryRead(DataBusKey.RightTrackPedal, out var right) ? right.Value : "-",
                    tracks.IsBlocked ? "blocked" : tracks.AreTracksMoving() ? "moving" : "standing",
                    vehicle.GetInteriorComponent<IRabbitTurtleControl>().CurrentMode == RabbitTurtleControl.Mode.Turtle ? "turtle" : "hare", body.maxTrackRpm,
                    body.speed * 3.6f, body.transform.eulerAngles.y, excavator.ArmPosition, Mathf.DeltaAngle(0f, excavator.SwingLocalRotation.eulerAngles.y),
                    tension.isBrokenDown ? "high" : "normal"));
            }
        }
    }
}
