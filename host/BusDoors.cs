using System.Collections.Generic;
using System.Globalization;
using TellaDor.Services.Audio.Managers;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using VehicleDynamics.Input;
using VehicleFactory;

namespace Host
{
    public static partial class Vehicles
    {
        public const string Bus = "Urban_Bus";

        // The urban bus: the truck's drive with its front door (the main one) and its back door with the wheelchair ramp,
        // which the doors' buttons work, and its passengers' cargo and sounds
        static MotorVehiclePieceCollection BusPieces(System.Func<string, GameObject> prefab)
        {
            var bus = VppPieces(prefab, Bus, UserVehicleId.Urban_Bus, BusPhysics, root =>
            {
                // The suspension that the passengers' load weighs on, as the prefab serializes it
                SetField(root.AddComponent<ComponentsMotorVehicle>(), "suspensionModifier", new SuspensionModifier());
                root.AddComponent<UserVehicleMotor>();
                SetField(root.AddComponent<DoorCollectionComponent>(), "doors", new[] { new Door { position = new Vector3(1.3f, 0f, 5f) }, new Door { position = new Vector3(1.3f, 0f, 0f) } });
                TruckInput(root, new DoorsWithRampInput());
                // The bus's sounds move under its model
                var sounds = new GameObject(nameof(BusAudioManager));
                sounds.transform.SetParent(root.transform, false);
                sounds.AddComponent<BusAudioManager>();
                root.AddComponent<Audio.SoundLog>();
                root.AddComponent<BusLog>();
            });
            bus.lightsPrefab = Lights(prefab, Bus);
            Resources.Register(UserVehicleHelper.InfractionsFolder + Bus, Infractions.Filter(TellaDor.Services.Infraction.InfractionId.NoLightsWhileDriving));
            return bus;
        }

        // The truck's physics as a bus: its passengers' cargo, its doors' animators (each door a "Door_0" child, which go
        // on the network as the physics' children) and the ramp under its back door
        static void BusPhysics(GameObject go)
        {
            TruckPhysics(go);
            // its body, which the bus stops' areas see
            go.transform.Find("Body").gameObject.tag = "Player";
            var cargoPiece = new GameObject("Cargo");
            cargoPiece.transform.SetParent(go.transform, false);
            var cargo = cargoPiece.AddComponent<CargoManager>();
            cargo.createWhenVehicleReady = true;
            cargo.settings = new VehicleDynamics.Cargo.Settings { hasCargo = true, type = VehicleDynamics.Cargo.Type.Bucket, payload = 6000f, middle = new Vector3(0f, 1f, 0f),
                width = new Vector2(-1.2f, 1.2f), height = new Vector2(0f, 2f), length = new Vector2(-5f, 5f) };
            var handler = go.AddComponent<DoorsHandler>();
            handler.doorsDescritors = new List<DoorsHandler.DoorDescriptor>();
            foreach (var (name, z) in new[] { ("FrontDoor", 5f), ("BackDoor", 0f) })
            {
                var animator = new GameObject(name).AddComponent<Animator>();
                animator.transform.SetParent(go.transform, false);
                animator.transform.localPosition = new Vector3(1.3f, 1f, z);
                new GameObject("Door_01").transform.SetParent(animator.transform, false);
                handler.doorsDescritors.Add(new DoorsHandler.DoorDescriptor { animator = animator });
            }
            var ramp = new GameObject("Ramp");
            ramp.transform.SetParent(go.transform, false);
            ramp.transform.localPosition = new Vector3(1.2f, 0.3f, 0f);
            SetField(go.AddComponent<RampControl>(), "ramp", ramp.transform);
            NetAuthorityBehaviour.AddTo(go, typeof(VehicleDoorSync));
        }

        // The bus's doors, ramp and animators when they change
        public class BusLog : MonoBehaviour
        {
            string last;

            void Update()
            {
                var userVehicle = GetComponent<BaseUserVehicle>();
                var doors = userVehicle != null && userVehicle.IsReady ? userVehicle.Dynamics.GetInteriorComponent<IDoorCollection>() : null;
                if (doors == null)
                    return;
                var ramp = userVehicle.Dynamics.GetInteriorComponent<IRampControl>();
                var handler = userVehicle.GetComponentInVehicle<DoorsHandler>();
                string state = string.Format(CultureInfo.InvariantCulture, "front door {0}, back door {1}, ramp {2}, brakes {4}, animators {5} {6}",
                    doors.IsMainDoorOpen() ? "open" : "closed", doors.IsSecondaryDoorsOpen() ? "open" : "closed", ramp.MainState, ramp.Position,
                    userVehicle.Dynamics.GetInteriorComponent<IVehicleBrakes>().IsBlocked ? "held by the doors" : "free",
                    handler.doorsDescritors[0].animator.GetBool("IsOpen"), handler.doorsDescritors[1].animator.GetBool("IsOpen"));
                if (state == last)
                    return;
                last = state;
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "Bus at {0:0.0} s: ", Time.time) + state);
            }
        }
    }
}
