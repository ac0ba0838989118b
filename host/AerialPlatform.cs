using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using VehicleFactory;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace Host
{
    public static partial class Vehicles
    {
        // The ids hold no aerial platform: it is the rigid truck's chassis that carries one
        public const string AerialPlatform = "MercedesBenz_Atego_3030";

        /// <summary>
        /// Builds the aerial platform's pieces on the rigid truck's id. The infractions are
        /// registered under the infractions folder plus that same id, so both keys change together
        /// if the constant does.
        /// </summary>
        static MotorVehiclePieceCollection AerialPlatformPieces(System.Func<string, GameObject> prefab)
        {
            var aerial = VppPieces(prefab, AerialPlatform, UserVehicleId.MercedesBenz_Atego_3030, AerialPhysics, root =>
            {
                root.AddComponent<ComponentsMotorVehicle>();
                root.AddComponent<UserVehicleMotor>();
                TruckInput(root);
                root.AddComponent<AerialLog>();
            });
            aerial.lightsPrefab = Lights(prefab, AerialPlatform);
            Resources.Register(UserVehicleHelper.InfractionsFolder + AerialPlatform, Infractions.Filter(TellaDor.Services.Infraction.InfractionId.NoLightsWhileDriving));
            return aerial;
        }

        // The truck with its aerial ladder on the turntable behind the cab (swing, elevation, three ladder sections and the
        // basket at the tip) and its four stabilisers (a beam out to the side, a piston down), VPP's aerial control and its
        // inspector input, which the cockpit's levers set
        static void AerialPhysics(GameObject go)
        {
            TruckPhysics(go);
            var aerial = go.AddComponent<AerialControl>();
            aerial.aerialSwing = AerialPart<Actuator.Rotary>(go, "AerialSwing", new Vector3(0f, 3.2f, -2.5f));
            // Each part is made under the one before it: swing, elevation, three ladder sections,
            // basket. Turning the swing therefore carries the whole ladder, and extending a
            // section carries every part beyond it.
            aerial.aerialElevation = AerialPart<Actuator.Rotary>(aerial.aerialSwing.gameObject, "AerialElevation", new Vector3(0f, 0.3f, 0f));
            aerial.ladder2 = AerialPart<Actuator.Linear>(aerial.aerialElevation.gameObject, "Ladder2", new Vector3(0f, 0f, 0.5f));
            // The upper sections start where the section below them starts and move only by their
            // own actuators. Their local positions then measure each section's own travel.
            aerial.ladder3 = AerialPart<Actuator.Linear>(aerial.ladder2.gameObject, "Ladder3", Vector3.zero);
            aerial.ladder4 = AerialPart<Actuator.Linear>(aerial.ladder3.gameObject, "Ladder4", Vector3.zero);
            // The basket sits 8 m along the last section, at its tip.
            aerial.aerialBasket = AerialPart<Actuator.Rotary>(aerial.ladder4.gameObject, "Basket", new Vector3(0f, 0f, 8f));
            // Swing turns about the vertical; elevation and the basket turn on opposite horizontal
            // axes.
            Turns(aerial.aerialSwing, Vector3.up, Vector3.forward);
            Turns(aerial.aerialElevation, Vector3.left, Vector3.up);
            Turns(aerial.aerialBasket, Vector3.right, Vector3.up);
            // the basket's platform, where the crew stands
            go.AddComponent<PlatformTargetReferenceDescriptor>().PlatformTarget = aerial.aerialBasket.transform;
            // A stabiliser is a beam on the chassis with its piston made under the beam, so the
            // piston rides out with the beam. The out parameter hands back the piston, and the
            // return value is the beam.
            Actuator.Linear Leg(string corner, float x, float z, out Actuator.Linear piston)
            {
                var extension = AerialPart<Actuator.Linear>(go, "StabilizerExtension" + corner, new Vector3(x, 0.8f, z));
                piston = AerialPart<Actuator.Linear>(extension.gameObject, "StabilizerPiston" + corner, new Vector3(x, 0f, 0f));
                return extension;
            }
            // Left legs have negative x. Front legs sit at z 2.2, rear legs at z -3.
            aerial.stabilizerExtensionFL = Leg("FL", -1.1f, 2.2f, out aerial.stabilizerPistonFL);
            aerial.stabilizerExtensionFR = Leg("FR", 1.1f, 2.2f, out aerial.stabilizerPistonFR);
            aerial.stabilizerExtensionRL = Leg("RL", -1.1f, -3f, out aerial.stabilizerPistonRL);
            aerial.stabilizerExtensionRR = Leg("RR", 1.1f, -3f, out aerial.stabilizerPistonRR);
            go.AddComponent<AerialControlInput>();
            go.AddComponent<AerialLevers>();
        }

        static T AerialPart<T>(GameObject parent, string name, Vector3 position) where T : ActuatorBase => Part(parent.transform, name, position).AddComponent<T>();

        // A rotary actuator turns its part on a joint about that axis
        static void Turns(Actuator.Rotary rotary, Vector3 axis, Vector3 secondaryAxis)
        {
            rotary.joint = rotary.gameObject.AddComponent<ConfigurableJoint>();
            rotary.joint.axis = axis;
            rotary.joint.secondaryAxis = secondaryAxis;
            // The stiff position spring and unbounded force make the joint hold the actuator's
            // angle under the ladder's load.
            rotary.joint.angularXDrive = new JointDrive { positionSpring = 1e6f, maximumForce = float.MaxValue };
        }

        // The cockpit's levers on the aerial control's inspector input: swing, elevation and ladder on the machine's swing,
        // boom and stick; the basket out while the bucket's lever is on; the four stabilisers' beams on the left stabiliser's
        // lever, their pistons on the right one's
        public class AerialLevers : MonoBehaviour
        {
            void Update()
            {
                // Player 0 is read every frame. AerialControlInput is added before this component
                // on the same object, so GetComponent finds it.
                var player = Rewired.ReInput.players.GetPlayer(0);
                var input = GetComponent<AerialControlInput>();
                input.aerialSwingInput = player.GetAxis(RewiredActions.Machinery_Swing);
                input.aerialElevationInput = player.GetAxis(RewiredActions.Machinery_Boom);
                input.aerialLadderInput = player.GetAxis(RewiredActions.Machinery_Stick);
                // The bucket's axis deploys the basket only above half travel. Zero or negative
                // values keep it in.
                input.aerialBasketDeploy = player.GetAxis(RewiredActions.Machinery_Bucket) > 0.5f;
                input.stabilizerExtensionInput = player.GetAxis(RewiredActions.Machinery_StabilizerLeft);
                input.stabilizerPistonInput = player.GetAxis(RewiredActions.Machinery_StabilizerRight);
            }
        }

        // Once a second: the ladder's swing and elevation, its sections' extension, the basket's angle and height and each
        // stabiliser's beam out and piston down (m)
        public class AerialLog : Kinds.Log
        {
            /// <summary>
            /// Each actuator's first local position seen by the log is its rest. The logged
            /// distances are measured from there, so a part already moved at the first log reads
            /// zero.
            /// </summary>
            readonly Dictionary<Transform, Vector3> rest = new Dictionary<Transform, Vector3>();

            float Moved(ActuatorBase actuator)
            {
                if (!rest.TryGetValue(actuator.transform, out var start))
                    rest[actuator.transform] = start = actuator.transform.localPosition;
                // Distance is unsigned: a section pulled back past its rest still reads positive.
                return Vector3.Distance(start, actuator.transform.localPosition);
            }

            protected override void Describe(IVehicle vehicle)
            {
                var aerial = vehicle.GetInteriorComponent<AerialControl>();
                // A vehicle without the aerial control logs nothing.
                if (aerial == null)
                    return;
                // Beam travel, then piston travel, in metres: "0.80/0.45".
                string Leg(Actuator.Linear extension, Actuator.Linear piston) => string.Format(CultureInfo.InvariantCulture, "{0:F2}/{1:F2}", Moved(extension), Moved(piston));
                // Each section's travel is relative to its parent, so the sum is the ladder's full
                // extension, e.g. 1.50 + 1.50 + 1.20 = 4.20 m. The basket's height is the platform
                // target's world y above the control's own transform.
                Debug.Log(string.Format(CultureInfo.InvariantCulture,
                    "Aerial platform at {0:F0} s: swing {1:F0} deg, elevation {2:F0} deg, ladder {3:F2} m, basket {4:F0} deg at {9:F1} m, stabilisers out/down FL {5}, FR {6}, RL {7}, RR {8} m",
                    Time.time, aerial.aerialSwing.angle, aerial.aerialElevation.angle, new[] { aerial.ladder2, aerial.ladder3, aerial.ladder4 }.Sum(Moved),
                    aerial.aerialBasket.angle, Leg(aerial.stabilizerExtensionFL, aerial.stabilizerPistonFL), Leg(aerial.stabilizerExtensionFR, aerial.stabilizerPistonFR),
                    Leg(aerial.stabilizerExtensionRL, aerial.stabilizerPistonRL), Leg(aerial.stabilizerExtensionRR, aerial.stabilizerPistonRR),
                    aerial.GetComponent<PlatformTargetReferenceDescriptor>().PlatformTarget.position.y - aerial.transform.position.y));
            }
        }
    }
}
