/*
 * Adds two user vehicles, a concrete mixer and a 4x4 pickup. Each is assembled through VppPieces
 * from a physics builder and a callback that fills the root with controller, input and log
 * components, then gets lights and an infraction filter registered by vehicle name.
 * MixerPickupState turns a vehicle's mixer, maneuver and transfer components into text for the
 * state log, using the drum turns and speed that DrumLog measures each frame.
 */
using System.Collections.Generic;
using System.Globalization;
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
        public const string Mixer = "Kenworth_T800_mixer";
        public const string Pickup = "Pickup_4x4";

        static MotorVehiclePieceCollection MixerPieces(System.Func<string, GameObject> prefab)
        {
            var mixer = VppPieces(prefab, Mixer, UserVehicleId.Kenworth_T800_mixer, MixerPhysics, root =>
            {
                root.AddComponent<ComponentsMotorVehicle>();
                root.AddComponent<UserVehicleMotor>();
                // The drum turns at 100 deg/s while on, and slows to a stop in 4 s once off
                root.AddComponent<MixerController>().deceleration = 25f;
                root.AddComponent<DrumLog>();
                TruckInput(root, new MixerInput());
            });
            mixer.lightsPrefab = Lights(prefab, Mixer);
            // Registered under the infractions folder plus the vehicle's name. The mixer's filter
            // is given one infraction id and the pickup's is given four.
            Resources.Register(UserVehicleHelper.InfractionsFolder + Mixer, Infractions.Filter(TellaDor.Services.Infraction.InfractionId.NoLightsWhileDriving));
            return mixer;
        }

        // The truck with the drum behind its cab, which the mixer's descriptor holds
        static void MixerPhysics(GameObject go)
        {
            TruckPhysics(go);
            var drum = new GameObject("Drum");
            drum.transform.SetParent(go.transform, false);
            // The drum sits 2.6 m above and 1.5 m behind the physics root. The descriptor and the
            // network sync below are both given this same object.
            drum.transform.localPosition = new Vector3(0f, 2.6f, -1.5f);
            go.AddComponent<MixerDescriptor>().mixerObj = drum;
            // On the network, the drum's turn is sent to the other stations
            go.AddComponent<UnityEngine.Networking.NetworkIdentity>().localPlayerAuthority = true;
            ((MixerSync)NetAuthorityBehaviour.AddTo(go, typeof(MixerSync))).mixerGO = drum;
            go.AddComponent<Network.NetLog>();
        }

        static MotorVehiclePieceCollection PickupPieces(System.Func<string, GameObject> prefab)
        {
            var pickup = VppPieces(prefab, Pickup, UserVehicleId.Pickup_4x4, PickupPhysics, root =>
            {
                root.AddComponent<ConfigurableMotorVehicle>();
                root.AddComponent<UserVehicleMotor>();
                root.AddComponent<UserVehiclePickup>();
                // The cockpit (the throttle on the physics' input: the pickup's dynamics have no VehicleThrotle) and the
                // pickup's transfer lever
                SetField(root.AddComponent<ConfigurableInput>(), "inputModules", new BaseInputModule[]
                {
                    new VehicleKeyInput { key1Button = RewiredActions.Vehicle_Key1, key2Button = RewiredActions.Vehicle_Key2 },
                    new AxisInput { inputActionId = RewiredActions.Vehicle_Throttle, axisId = InputData.Throttle },
                    new BrakesInput { brakeAxis = RewiredActions.Vehicle_Brake },
                    // the pedals also on its brakes component, which the driver's controls (VehicleInput) read
                    new BrakesComponentInput { BrakeAxis = RewiredActions.Vehicle_Brake, HandBrakeAxis = RewiredActions.Vehicle_Handbrake },
                    new SteeringWheelInput { inputActionId = RewiredActions.Vehicle_Wheel },
                    new DumperVPPGearComponentInput(),
                });
                root.AddComponent<VehicleInput>();
                root.AddComponent<PickupInput>().pickup4x4Input = new Pickup4x4Input();
            });
            pickup.lightsPrefab = Lights(prefab, Pickup);
            Resources.Register(UserVehicleHelper.InfractionsFolder + Pickup, Infractions.Filter(TellaDor.Services.Infraction.InfractionId.NoLightsWhileDriving, TellaDor.Services.Infraction.InfractionId.Offroad,
                TellaDor.Services.Infraction.InfractionId.ExtremeWeatherBrake, TellaDor.Services.Infraction.InfractionId.BrakeOnIcyTrack));
            return pickup;
        }

        // A pickup of 2.2 t: a 150 kW engine, a six-speed automatic gearbox and four wheels of 0.4 m
        static void PickupPhysics(GameObject go)
        {
            go.AddComponent<Rigidbody>().mass = 2200f;
            var controller = go.AddComponent<VehiclePhysics.VPVehicleController>();
            // Torque rises from 250 at the 800 rpm idle to 450 at the 2000 rpm peak, with a 4000
            // rpm ceiling. The automatic gearbox shifts up at 3000 rpm and down at 1500 rpm.
            controller.engine.idleRpm = 800f;
            controller.engine.idleRpmTorque = 250f;
            controller.engine.peakRpm = 2000f;
            controller.engine.peakRpmTorque = 450f;
            controller.engine.maxRpm = 4000f;
            controller.gearbox.automaticGearUpRevs = 3000f;
            controller.gearbox.automaticGearDownRevs = 1500f;
            // Six forward ratios from 4.7 down to 0.8, so at the same engine speed top gear turns
            // the output about 5.9 times faster than first.
            controller.gearbox.forwardGearRatios = new[] { 4.7f, 2.9f, 1.9f, 1.4f, 1f, 0.8f };
            controller.brakes.maxBrakeTorque = 3000f;
            controller.brakes.handbrakeTorque = 3000f;
            go.AddComponent<VPPIntegration>();
            Box(go, new Vector3(0f, 0.9f, 0f), new Vector3(1.9f, 1.8f, 5.3f));
            go.AddComponent<GearboxController>();
            Wheels(go, 0.8f, 1.6f, -1.5f, 0.4f);
        }

        // The state log's part of the mixer (its drum: on or off, its turns and speed), of the motorcycle's maneuver (the
        // rider's push and its force) and of the pickup (its transfer box)
        static IEnumerable<string> MixerPickupState(BaseUserVehicle userVehicle)
        {
            // Each line is yielded only when its component is present on the vehicle's dynamics,
            // so a vehicle with none of them yields nothing. The drum line also needs DrumLog on
            // the vehicle's object.
            var mixer = userVehicle.Dynamics.GetInteriorComponent<IMixer>();
            var drum = userVehicle.GetComponent<DrumLog>();
            if (mixer != null && drum != null)
                yield return string.Format(CultureInfo.InvariantCulture, "drum {0}, {1:F2} turns, {2:F0} deg/s", mixer.MixerOn ? "on" : "off", drum.Turned / 360f, drum.Speed);
            var maneuver = userVehicle.Dynamics.GetInteriorComponent<IManeuver>();
            if (maneuver != null)
                yield return string.Format(CultureInfo.InvariantCulture, "maneuver {0:F2}, force {1:F0} N", maneuver.Input, maneuver.ResultForce.z);
            var transfer = userVehicle.Dynamics.GetInteriorComponent<ITransfer>();
            if (transfer != null)
                yield return "transfer " + (transfer.TransferPosition == TransferState.FourL ? "4L" : transfer.TransferPosition == TransferState.FourH ? "4H" : "2H");
        }

        public class DrumLog : MonoBehaviour
        {
            /// <summary>
            /// The drum's last local z angle. It starts at 0, so the first measured step is taken
            /// from 0.
            /// </summary>
            float angle;
            public float Turned { get; private set; }
            public float Speed { get; private set; }

            void LateUpdate()
            {
                var descriptor = GetComponent<MixerController>().mixerDescriptor;
                // A missing descriptor or a paused frame skips the update, which also keeps Speed
                // from dividing by zero.
                if (descriptor == null || Time.deltaTime <= 0f)
                    return;
                float now = descriptor.mixerObj.transform.localEulerAngles.z;
                // DeltaAngle gives the signed shortest step within -180 to 180, so a wrap from 350
                // to 10 adds 20 degrees, not -340.
                float turned = Mathf.DeltaAngle(angle, now);
                angle = now;
                Turned += turned;
                // A 2 degree step in a 0.02 s frame gives 100 deg/s. Turned keeps summing across
                // frames and can grow past 360.
                Speed = turned / Time.deltaTime;
            }
        }
    }
}
