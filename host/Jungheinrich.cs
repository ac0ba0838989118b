/*
 * Builds the Jungheinrich lift truck on the forklift's AGX physics, swapping its two-wheel rear
 * steering for a single steered wheel. It adds a dead-man pedal to the machine and its inputs, and
 * gives the truck its own infraction filter, a pedal log and a HUD screen with the fork info.
 */
using TellaDor.HUD;
using TellaDor.Services.Infraction;
using UnityEngine;
using VehicleDatabase;
using AGXUnity;
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleDynamics.Input;
using VehicleFactory;

namespace Host
{
    public static partial class Vehicles
    {
        public const string Jungheinrich = "JungETV216_AGX";

        // The Jungheinrich lift truck: the forklift's AGX drive and mast, with its dead-man pedal (Vehicle_DeadMan)
        static MotorVehiclePieceCollection JungheinrichPieces(System.Func<string, GameObject> prefab)
        {
            Resources.Register(UserVehicleHelper.InfractionsFolder + Jungheinrich, Infractions.Filter(InfractionId.DirectionChangeWithElevatedForks, InfractionId.DrivingWithLifterRaised));
            var truck = Pieces(prefab, Jungheinrich, UserVehicleId.JungETV216_AGX, go =>
            {
                var machine = ForkliftPhysics(go).transform.Find("Forklift").gameObject;
                machine.AddComponent<DeadManPedal>();
                // a reach truck: one rear wheel steers (the Toyota's axle's left joint), the other rolls beside it
                Object.DestroyImmediate(machine.GetComponent<SteerAxleAGX>());
                var steer = machine.AddComponent<SteerSingleWheelAGX>();
                // The joint is found by its path under go, so it depends on the names
                // ForkliftPhysics gives. The right rear steer joint is left as ForkliftPhysics set
                // it, with its lock enabled.
                steer.constraintDirection = go.transform.Find("FakeVehicle/RearLeftSteer").GetComponent<Constraint>();
                steer.MaxTurnDegrees = 60f;
                return go;
            }, root =>
            {
                // ForkliftRig returns the rig's builder, which is applied here to the root before
                // the dead-man input is added to it.
                ForkliftRig()(root);
                AddInputModules(root, new DeadManComponentInput());
                root.AddComponent<DeadManLog>();
            });
            truck.lightsPrefab = Lights(prefab, Jungheinrich);
            return truck;
        }

        public class DeadManLog : Kinds.Log
        {
            protected override void Describe(IVehicle vehicle) =>
                Debug.Log(string.Format("Jungheinrich at {0:F0} s: dead-man pedal {1}", Time.time, vehicle.GetInteriorComponent<IDeadMan>().IsDead ? "held" : "released"));
        }

        // Its HUD screen: the Jungheinrich forks' info (load, lift, speed)
        internal static void JungheinrichScreen()
        {
            Kinds.Screen(Jungheinrich, screen => Kinds.Panel<HDES_JungLSP_ForkInfo, HCOM_JungLSP_ForkInfo>(screen, "ForkInfo"));
        }
    }
}
