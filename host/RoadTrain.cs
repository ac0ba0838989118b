/*
 * Builds the road train's truck and full trailer, and the articulated bus's front and rear
 * sections, as piece collections, adding to their prefabs the behaviours they run. Both towing
 * machines start from TowingPieces: a VPP truck with truck input, lights, a joint behind it at the
 * given hitch, and the no-lights infraction filter. Each trailer comes from TrailerPieces with a
 * builder for its body and one for its joint prefab. While driving, CoupledJoint and Drawbar act
 * on the ConfigurableJoint of their object or its parent, and TowLog reads the dollies and bellows
 * that these builders name.
 */
using System.Collections.Generic;
using System.Globalization;
using TellaDor.Services;
using TellaDor.Vehicles;
using UnityEngine;
using UnityEngine.Networking;
using VehicleDatabase;
using VehicleDynamics;
using VehicleDynamics.Input;
using VehicleFactory;

namespace Host
{
    public static partial class Vehicles
    {
        public const string RoadTrain = "RoadTrain";
        public const string ArticulatedBus = "Articulated_Urban_Bus";

        // The road train: the truck with the hitch behind it that pulls the full trailer's drawbar
        static MotorVehiclePieceCollection RoadTrainPieces(System.Func<string, GameObject> prefab)
        {
            // The hitch is local to the truck: 1 m up and 4.2 m behind its origin.
            var truck = TowingPieces(prefab, RoadTrain, UserVehicleId.RoadTrain, new Vector3(0f, 1f, -4.2f));
            // The cargo and its input go onto the Physics and Root prefabs found by their resource
            // paths under Vehicles/RoadTrain.
            TruckCargo(Resources.Load<GameObject>("Vehicles/" + RoadTrain + "/Physics"), VehicleDynamics.Cargo.Type.PhysicParticles, 15000f);
            AddInputModules(Resources.Load<GameObject>("Vehicles/" + RoadTrain + "/Root"), new CargoInput());
            return truck;
        }

        // Its full trailer: the dolly (its front axle on its turntable) under the drawbar's eye 3.5 m ahead of it; the
        // dolly's descriptor names it for the replay
        static TrailerPieceCollection FullTrailerPieces(System.Func<string, GameObject> prefab) =>
            TrailerPieces(prefab, RoadTrain, UserVehicleId.RoadTrain, new Vector3(0f, 1f, 7f), body =>
            {
                Box(body, new Vector3(0f, 2f, 0f), new Vector3(2.5f, 2.8f, 10f));
                Wheels(body, 1f, 3.5f, -3.5f, 0.5f);
                // An empty child placed 3.5 m ahead of the body's origin, where the drawbar's eye
                // meets the dolly.
                var dolly = new GameObject("Dolly");
                dolly.transform.SetParent(body.transform, false);
                dolly.transform.localPosition = new Vector3(0f, 0.5f, 3.5f);
                dolly.AddComponent<Drawbar>();
                // TowLog finds the trailer's dollies through this list; a dolly that is not listed
                // is left out of the log.
                body.AddComponent<DollyDescriptor>().Dollies = new List<Transform> { dolly.transform };
                // Keeps the trailer's joint locked on every physics step.
                body.AddComponent<CoupledJoint>();
            }, joint => { });

        // The articulated bus: the front section, whose articulation holds the bellows' front ring and turntable
        static MotorVehiclePieceCollection ArticulatedBusPieces(System.Func<string, GameObject> prefab)
        {
            var bus = TowingPieces(prefab, ArticulatedBus, UserVehicleId.Articulated_Urban_Bus, new Vector3(0f, 1f, -4.5f));
            // Needs the behind-joint prefab that TowingPieces registered to carry a
            // JointDescriptor; without one, GetComponent returns null and the next line throws.
            var joint = Resources.Load<GameObject>(bus.behindJointPrefab.assetNameInBundle).GetComponent<JointDescriptor>();
            var bellows = joint.gameObject.AddComponent<BellowsDescriptor>();
            // Both rings are empty children at the joint's position, with no local offset.
            bellows.bellows = Child(joint.jointPosition, "FrontRing");
            bellows.platform = Child(joint.jointPosition, "Platform");
            return bus;
        }

        // Its rear section, pulled by the articulation: the bellows' back ring, and their bones (the middle ring halfway
        // between both rings, and the ring and turntable that follow the front section's), which go on the network
        static TrailerPieceCollection RearSectionPieces(System.Func<string, GameObject> prefab) =>
            TrailerPieces(prefab, ArticulatedBus, UserVehicleId.Articulated_Urban_Bus, new Vector3(0f, 1f, 4.5f), body =>
            {
                Box(body, new Vector3(0f, 1.6f, 0f), new Vector3(2.5f, 3.2f, 9f));
                Wheels(body, 1f, 1.5f, -1.5f, 0.5f);
                body.AddComponent<CoupledJoint>();
            }, go =>
            {
                // The joint prefab must already carry a JointDescriptor, since its position is the
                // parent of every bellows part below.
                var place = go.GetComponent<JointDescriptor>().jointPosition;
                var back = go.AddComponent<BackBellowsDescriptor>();
                back.bellows = Child(place, "BackRing");
                back.platform = Child(place, "BackPlatform");
                back.mesh = Child(place, "Bellows").gameObject.AddComponent<SkinnedMeshRenderer>();
                // The bones hang under a "root" child; TowLog reads the positions of the tracked
                // ring and the middle ring's heading.
                var bones = Child(place, "root");
                back.middle = Child(bones, "MiddleRing").gameObject.AddComponent<InterpolatedRotationTracking>();
                back.bellowsTracking = Child(bones, "Ring").gameObject.AddComponent<DirectTransformTracking>();
                back.platformTracking = Child(bones, "Turntable").gameObject.AddComponent<DirectTransformTracking>();
                // The rear section's joint prefab gets its own network identity, with authority on
                // the local player, and the behaviour that syncs the bellows.
                go.AddComponent<NetworkIdentity>().localPlayerAuthority = true;
                NetAuthorityBehaviour.AddTo(go, typeof(VehicleBellowSync));
                go.AddComponent<Network.NetLog>();
            });

        // A truck that tows: the articulated truck's drive, its lights and the joint behind it
        static MotorVehiclePieceCollection TowingPieces(System.Func<string, GameObject> prefab, string machine, int id, Vector3 hitch)
        {
            // TowLog goes on the same root as the user vehicle, because it reads the
            // BaseUserVehicle through GetComponent on its own object.
            var truck = VppPieces(prefab, machine, id, TruckPhysics, root =>
            {
                root.AddComponent<ComponentsMotorVehicle>();
                root.AddComponent<UserVehicleMotor>();
                TruckInput(root);
                root.AddComponent<TowLog>();
            });
            truck.lightsPrefab = Lights(prefab, machine);
            // JointPiece returns a pair; only its first item, the joint prefab's piece, is kept.
            truck.behindJointPrefab = JointPiece(prefab, machine + "/BehindJoint", JointDescriptor.Position.Behind, hitch).Item1;
            Resources.Register(UserVehicleHelper.InfractionsFolder + machine, Infractions.Filter(TellaDor.Services.Infraction.InfractionId.NoLightsWhileDriving));
            return truck;
        }

        /// <summary>
        /// Parented with worldPositionStays false and left at zero local pose, so the child sits
        /// exactly on its parent.
        /// </summary>
        static Transform Child(Transform parent, string name)
        {
            var child = new GameObject(name).transform;
            child.SetParent(parent, false);
            return child;
        }

        // The drawbar's and the articulation's joint, locked from the start as their prefabs set it
        public class CoupledJoint : MonoBehaviour
        {
            /// <summary>
            /// Runs on every physics step and locks only the three linear motions, leaving rotation
            /// as the prefab sets it; an object without a ConfigurableJoint is skipped.
            /// </summary>
            void FixedUpdate()
            {
                var joint = GetComponent<ConfigurableJoint>();
                if (joint != null)
                    joint.xMotion = joint.yMotion = joint.zMotion = ConfigurableJointMotion.Locked;
            }
        }

        // The dolly turns on its turntable toward the hitch that pulls its drawbar
        public class Drawbar : MonoBehaviour
        {
            /// <summary>
            /// In LateUpdate, it aims at the connected anchor in world space, flattened to the
            /// ground plane. Example: a heading of (3, 2, 4) becomes (3, 0, 4), which turns the
            /// dolly to about 36.9 deg of yaw; a zero heading has no direction, so it is skipped.
            /// </summary>
            void LateUpdate()
            {
                var joint = GetComponentInParent<ConfigurableJoint>();
                if (joint == null || joint.connectedBody == null)
                    return;
                var heading = joint.connectedBody.transform.TransformPoint(joint.connectedAnchor) - transform.position;
                heading.y = 0f;
                if (heading.sqrMagnitude > 0f)
                    transform.rotation = Quaternion.LookRotation(heading, Vector3.up);
            }
        }

        // The towing truck and its trailer once a second: speeds, headings, the trailer's dollies and the bellows' rings
        public class TowLog : MonoBehaviour
        {
            /// <summary>
            /// The whole second of the last log line; 0 until the first line is written.
            /// </summary>
            int second;

            void Update()
            {
                var userVehicle = GetComponent<BaseUserVehicle>();
                var service = Boot.Context.Container.Resolve<IVehicleService>();
                // Logs at most once per whole second. Example: after a line at 3.4 s, second is 3,
                // and frames up to 3.99 s return here.
                if (userVehicle == null || !userVehicle.IsReady || !service.HasTrailers || Mathf.FloorToInt(Time.time) <= second)
                    return;
                second = Mathf.FloorToInt(Time.time);
                // Only the first trailer is logged.
                var trailer = service.Trailers[0].VehicleBase;
                string state = string.Format(CultureInfo.InvariantCulture, "{0} at {1:0.0} s: truck {2:F1} km/h heading {3:F1} deg, trailer {4:F1} km/h heading {5:F1} deg",
                    userVehicle.VehicleBase.name, Time.time, userVehicle.VehicleBase.speed * 3.6f, Heading(userVehicle.VehicleBase.transform), trailer.speed * 3.6f, Heading(trailer.transform));
                var dollies = trailer.GetComponent<DollyDescriptor>();
                if (dollies != null)
                    foreach (var dolly in dollies.Dollies)
                        state += string.Format(CultureInfo.InvariantCulture, ", dolly at ({0:F1}, {1:F1}) heading {2:F1} deg", dolly.position.x, dolly.position.z, Heading(dolly));
                var bellows = trailer.GetComponentInChildren<BackBellowsDescriptor>();
                if (bellows != null)
                    state += string.Format(CultureInfo.InvariantCulture, ", bellows: ring at z {0:F1} (the front section's at z {1:F1}), back ring at z {2:F1}, middle ring heading {3:F1} deg",
                        bellows.bellowsTracking.transform.position.z, bellows.bellowsTracking.target.position.z, bellows.bellows.position.z, Heading(bellows.middle.transform));
                Debug.Log(state);
            }

            /// <summary>
            /// DeltaAngle maps the euler yaw from 0..360 to -180..180, so 350 deg is logged as -10
            /// deg.
            /// </summary>
            static float Heading(Transform t) => Mathf.DeltaAngle(0f, t.eulerAngles.y);
        }
    }
}
