/*
 * Builds the articulated truck and its semi-trailer from prefabs supplied by the caller. Each
 * built object is registered in Resources under its Vehicles/... path, and the returned
 * collections point to those paths. The truck gets a fifth wheel, its input and a behind joint
 * with a hitch. The trailer gets a front joint at its kingpin, with lines that follow it.
 * TrailerLog reports the coupling, speeds and kingpin gap once a second and on each coupling
 * change.
 */
using System.Globalization;
using TellaDor.Services;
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
        /// <summary>
        /// This value is both the prefab folder name and the key of the truck's infraction filter.
        /// </summary>
        public const string ArticulatedTruck = "Scania_440_art_2_axes";

        // The articulated truck: the truck with its fifth wheel, whose button couples and uncouples the semi-trailer behind it
        static MotorVehiclePieceCollection ArticulatedTruckPieces(System.Func<string, GameObject> prefab)
        {
            var truck = VppPieces(prefab, ArticulatedTruck, UserVehicleId.Scania_440_art_2_axes, go =>
            {
                TruckPhysics(go);
                go.AddComponent<FifthWheel>();
            }, root =>
            {
                root.AddComponent<ComponentsMotorVehicle>();
                root.AddComponent<UserVehicleMotor>();
                TruckInput(root, new FifthWheelInput());
                root.AddComponent<TrailerLog>();
            });
            truck.lightsPrefab = Lights(prefab, ArticulatedTruck);
            // Only the VehiclePiece of the returned pair is kept.
            truck.behindJointPrefab = JointPiece(prefab, ArticulatedTruck + "/BehindJoint", JointDescriptor.Position.Behind, new Vector3(0f, 1.2f, -1.5f)).Item1;
            Resources.Register(UserVehicleHelper.InfractionsFolder + ArticulatedTruck, Infractions.Filter(TellaDor.Services.Infraction.InfractionId.NoLightsWhileDriving));
            return truck;
        }

        // Its semi-trailer on two axles, the kingpin of its front joint 5.5 m ahead of its middle; its air and power lines
        // follow the truck's hitch
        static TrailerPieceCollection SemiTrailerPieces(System.Func<string, GameObject> prefab) =>
            TrailerPieces(prefab, ArticulatedTruck, UserVehicleId.Scania_440_art_2_axes, new Vector3(0f, 1.2f, 5.5f), body =>
            {
                Box(body, new Vector3(0f, 2f, 0f), new Vector3(2.5f, 2.8f, 13f));
                Wheels(body, 1f, -3.7f, -5f, 0.5f);
            }, joint =>
            {
                // The lines object is a child of the front joint, so the hitch tracking moves with
                // that joint.
                var lines = new GameObject("Lines").AddComponent<DirectTransformTracking>();
                lines.transform.SetParent(joint.transform, false);
                joint.AddComponent<BackHitchDescriptor>().hitchTracking = lines;
            });

        // A trailer of the machine, of 7 t: its root's input is the trailer's brake; its front joint at the place given
        static TrailerPieceCollection TrailerPieces(System.Func<string, GameObject> prefab, string machine, int id, Vector3 frontJoint,
            System.Action<GameObject> physics, System.Action<GameObject> joint)
        {
            // For example, the articulated truck's root is at
            // Vehicles/Scania_440_art_2_axes/Trailer/Root.
            string pieces = "Vehicles/" + machine + "/Trailer/";
            var root = prefab(pieces + "Root");
            root.AddComponent<UserVehicleTrailer>();
            root.AddComponent<VehicleInput>();
            // The trailer's root has its own input, whose brakes are a TrailerBrakesInput.
            root.AddComponent<TrailerInput>().brakes = new TrailerBrakesInput();
            Resources.Register(pieces + "Root", root);
            var body = prefab(pieces + "Physics");
            body.AddComponent<Rigidbody>().mass = 7000f;
            body.AddComponent<VPVehicleController>();
            // The caller's shapes are added after the Rigidbody and controller and before
            // EncapsulateColliderUtility is added.
            physics(body);
            body.AddComponent<EncapsulateColliderUtility>();
            Resources.Register(pieces + "Physics", body);
            var model = prefab(pieces + "Model");
            Mesh(model);
            Resources.Register(pieces + "Model", model);
            // The front joint is registered in the same Trailer folder, and joint(go) then
            // finishes its object.
            var (front, go) = JointPiece(prefab, machine + "/Trailer/FrontJoint", JointDescriptor.Position.Front, frontJoint);
            joint(go);
            // Piece is given the same paths that were registered above.
            return new TrailerPieceCollection { id = id, name = machine + "_trailer", rootPrefab = Piece(pieces + "Root"),
                physicsPrefab = Piece(pieces + "Physics"), model3DPrefab = Piece(pieces + "Model"), frontJointPrefab = front };
        }

        // A joint piece: its descriptor, its joint's place, and the hitch there
        static (VehiclePiece, GameObject) JointPiece(System.Func<string, GameObject> prefab, string name, JointDescriptor.Position position, Vector3 place)
        {
            var go = prefab("Vehicles/" + name);
            var descriptor = go.AddComponent<JointDescriptor>();
            descriptor.pos = position;
            descriptor.jointPosition = new GameObject("JointPosition").transform;
            descriptor.jointPosition.SetParent(go.transform, false);
            descriptor.jointPosition.localPosition = place;
            // Only a behind joint gets a HitchDescriptor, at the joint's position; the trailer's
            // front joint keeps only its descriptor.
            if (position == JointDescriptor.Position.Behind)
                go.AddComponent<HitchDescriptor>().hitch = descriptor.jointPosition;
            Resources.Register("Vehicles/" + name, go);
            return (Piece("Vehicles/" + name), go);
        }

        // The fifth wheel and the trailer once a second, and at once when the coupling changes
        public class TrailerLog : MonoBehaviour
        {
            /// <summary>
            /// It is null until the first log, so the first frame with a fifth wheel and a trailer
            /// joint always logs.
            /// </summary>
            bool? last;
            int second;

            void Update()
            {
                var userVehicle = GetComponent<BaseUserVehicle>();
                var fifthWheel = userVehicle != null && userVehicle.IsReady ? userVehicle.Dynamics.GetInteriorComponent<IFifthWheel>() : null;
                var service = Boot.Context.Container.Resolve<IVehicleService>();
                var joint = service.HasTrailers ? service.Trailers[0].VehicleBase.GetComponent<ConfigurableJoint>() : null;
                // Nothing is logged while either part is missing. Otherwise a log follows a
                // coupling change or a new whole second. For example, a log at 12.4 s sets second
                // to 12, so with no change the next log comes at 13.0 s.
                if (fifthWheel == null || joint == null || (fifthWheel.IsCoupled == last && Mathf.FloorToInt(Time.time) <= second))
                    return;
                last = fifthWheel.IsCoupled;
                second = Mathf.FloorToInt(Time.time);
                var bus = Boot.Context.Container.Resolve<IDataBusService>();
                var trailer = service.Trailers[0].VehicleBase;
                // The kingpin is the truck's behind joint in world space, and the gap is measured
                // to the trailer joint's anchor moved into world space.
                var kingpin = JointUtils.GetBehindJointDescritor(userVehicle.VehicleBase).jointPosition.position;
                // Speeds are multiplied by 3.6 for the km/h in the text, and a bus value that
                // cannot be read prints as "-".
                Debug.Log(string.Format(CultureInfo.InvariantCulture,
                    "Trailer at {0:0.0} s: {1}, truck {2:F1} km/h, trailer {3:F1} km/h, {4:F1} m from the fifth wheel, bus FifthWheel {5}, IsTrailerBrake {6}",
                    Time.time, fifthWheel.IsCoupled ? "coupled" : "uncoupled", userVehicle.VehicleBase.speed * 3.6f, trailer.speed * 3.6f,
                    Vector3.Distance(kingpin, trailer.transform.TransformPoint(joint.anchor)),
                    bus.TryRead(DataBusKey.FifthWheel, out var coupled) ? coupled.Value : "-", bus.TryRead(DataBusKey.IsTrailerBrake, out var brake) ? brake.Value : "-"));
            }
        }
    }
}
