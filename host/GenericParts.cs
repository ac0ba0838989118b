using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TellaDor.Vehicles;
using UnityEngine;
using UnityEngine.Networking;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using VehicleDynamics.Input;
using VehiclePhysics;
using TellaDor.Services;
using TellaDor.Services.Infraction;

namespace Host
{
    // The parts that fit any machine, on the machines of the database that they fit
    public static class GenericParts
    {
        public static void Register(System.Func<string, GameObject> prefab)
        {
            foreach (var machine in new[] { Vehicles.Truck, Vehicles.CraneTruck, Vehicles.Mixer, Vehicles.Pickup, Vehicles.Backhoe, Vehicles.MiningTruck })
                Breakdowns(prefab, machine, new Breakdown[] { new Puncture(), new LeftTireBlast(), new SuspensionFailure(), new WheelMisalignment() });
            foreach (var machine in new[] { Vehicles.Truck, Vehicles.CraneTruck, Vehicles.Mixer, Vehicles.Pickup, Vehicles.Backhoe, Vehicles.MiningTruck, Vehicles.Bulldozer, Vehicles.Motorcycle, Vehicles.HaulerEH5000 })
                Breakdowns(prefab, machine, new Breakdown[] { new Overheating(), new LowBatteryFailure(), new RotaryLightFailure() });
            Breakdowns(prefab, Vehicles.Pickup, new Breakdown[] { new TransmissionBroken() });
            // the trucks' broken steering: its warning lamp, which the bus's MotorVehicleBreakdownWriter publishes
            foreach (var machine in new[] { Vehicles.Truck, Vehicles.CraneTruck, Vehicles.Mixer })
                Breakdowns(prefab, machine, new Breakdown[] { new SteeringBroken() });
            // Puncture is not in the first list's machines for the motorcycle, so it is added
            // here.
            Breakdowns(prefab, Vehicles.Motorcycle, new Breakdown[] { new Puncture(), new RearBrakeFailure() });

            // The AGX dumper's: its drive train's temperatures (an IEngineExtended) and its steering (DumperSteerAGX, an ISteer)
            var dumper = Resources.Load<GameObject>("Vehicles/" + Vehicles.Machine + "/Physics");
            // and the warning lamps that its bus shows (MotorVehicleBreakdownWriter)
            var agx = new Breakdown[] { new HighEngineTemperatureAGX(), new HighHydraulicOilTemperatureAGX(), new HighTransmissionOilTemperatureAGX(), new SteeringBrokenGeneric(),
                new HighHydraulicOilTemperature(), new LowTransmissionOilTemperature(), new HighCoolingLiquidTempDummy() };
            // true includes inactive children. A Physics prefab without a controller throws on the
            // next line.
            var controller = dumper.GetComponentInChildren<BaseBreakdownController>(true);
            controller.breakdowns.AddRange(agx);
            // The controller lives on the Physics prefab, but the buttons go on the Root's rig.
            AddButtons(Resources.Load<GameObject>("Vehicles/" + Vehicles.Machine + "/Root"), agx);
            controller.gameObject.AddComponent<AgxBreakdownLog>();

            // The pickup's off-road counter, on the ground under its wheels, and its infraction
            var pickup = Resources.Load<GameObject>("Vehicles/" + Vehicles.Pickup + "/Root");
            pickup.AddComponent<OffroadController>();
            pickup.AddComponent<OffroadLog>();
            // and its rolling sound by the ground under its front wheel
            var skid = pickup.AddComponent<TellaDor.Services.Audio.Managers.VehicleSkidAudioManager>();
            skid._asphaltMaterial = Scenery.Asphalt;
            skid._sandMaterial = Dirt;
            pickup.GetOrAddComponent<Audio.SoundLog>();
            var infractions = Resources.Load<GameObject>(Infractions.Prefab);
            Infractions.Detector<OffroadInfraction>(infractions, InfractionId.Offroad, Category.Security);

            // The truck's cruise control on its multifunction lever, its driving aids' switches and its brake assistant
            var truck = Resources.Load<GameObject>("Vehicles/" + Vehicles.Truck + "/Root");
            truck.AddComponent<SpeedControlDevice>();
            truck.AddComponent<Aids>();
            truck.AddComponent<BrakeAssistantDevice>();
            truck.AddComponent<BrakeAssistantLog>();
            Vehicles.AddInputModules(truck, new SpeedControlInput(), new AidsInput());

            // The weather's detectors of the brake, on its filter beside its off-road counter and lights
            Infractions.Detector<ExtremeWeatherBrakeInfraction>(infractions, InfractionId.ExtremeWeatherBrake, Category.Security);
            Infractions.Detector<BrakeOnIcyTrackInfraction>(infractions, InfractionId.BrakeOnIcyTrack, Category.Security);

            // The manual gearbox's detectors, on the motorcycle: the key turned in gear, the engine revved in neutral,
            // rolling in neutral
            Infractions.Detector<EngineStartWithActivatedTransmissionInfraction>(infractions, InfractionId.EngineStartWithActivatedTransmission, Category.Security);
            Infractions.Detector<FreeAccelerationInfraction>(infractions, InfractionId.FreeAcceleration, Category.Efficiency);
            Infractions.Detector<NeutralGearDrivingInfraction>(infractions, InfractionId.NeutralGearDriving, Category.Security);
            // The backhoe's rotary beacon while driving; the grader's shift from neutral (its XE gearbox's lever)
            Infractions.Detector<UnsafeGearShiftInfraction>(infractions, InfractionId.UnsafeGearShift, Category.Security);
            // The mining truck's headlights, on while its engine runs
            Infractions.Detector<NoLightsWhileEngineOnInfraction>(infractions, InfractionId.NoLightsWhileEngineOn, Category.Security);
            Infractions.Detector<RotaryLightsInfraction>(infractions, InfractionId.RotaryLights, Category.Security);
        }

        /// <summary>
        /// One instance serves both the pickup's skid audio, as its sand, and the track's Dirt
        /// collider, so the two refer to the same material.
        /// </summary>
        static readonly PhysicMaterial Dirt = new PhysicMaterial();

        // The scene's track: a road 6 m wide of the scenery's allowed ground, 100 m ahead of the start, and the dirt
        // around it, on the pickup's exercise (the other machines drive on no ground); a truck parked 80 m ahead on an
        // exercise with the brake assistant
        public static void Install()
        {
            var exercise = Boot.Project.Resolve<IContextService>().OriginalExerciseParameteres;
            // This is placed before the pickup check, so any machine's exercise with the parameter
            // gets the parked truck. Its rear face is at 76.25 m (80 minus half of 7.5). The
            // Vehicle layer is the only one that BrakeAssistantLog's ray hits.
            if (exercise.ContainsKey("BRAKE_ASSISTANT"))
                Box(new GameObject("ParkedTruck"), "Body", new Vector3(0f, 1.6f, 80f), new Vector3(2.5f, 3.2f, 7.5f)).gameObject.layer = LayerMask.NameToLayer("Vehicle");
            // Only the pickup's exercises get a track; a missing VEHICLE_TYPE returns here too.
            if (!exercise.TryGetValue("VEHICLE_TYPE", out var machine) || machine != Vehicles.Pickup)
                return;
            var track = new GameObject("Track");
            // The road's centre at z 45 and length 110 run it from -10 m to 100 m, with its top at
            // y 0. The dirt's top lies 1 cm lower at -0.01, spanning x -100 to 100 m and z -100 to
            // 300 m, so the road surface stands just above the dirt where they overlap.
            Box(track, "Road", new Vector3(0f, -0.5f, 45f), new Vector3(6f, 1f, 110f)).sharedMaterial = Scenery.Asphalt;
            Box(track, "Dirt", new Vector3(0f, -0.51f, 100f), new Vector3(200f, 1f, 400f)).sharedMaterial = Dirt;
        }

        static BoxCollider Box(GameObject track, string name, Vector3 center, Vector3 size)
        {
            var go = new GameObject(name);
            // false keeps the local position set below relative to the track.
            go.transform.SetParent(track.transform, false);
            go.transform.localPosition = center;
            var box = go.AddComponent<BoxCollider>();
            box.size = size;
            return box;
        }

        // The AGX machine's temperatures and steering as its breakdowns change them
        public class AgxBreakdownLog : MonoBehaviour
        {
            void Start()
            {
                var controller = GetComponent<BaseBreakdownController>();
                // The handlers stay for the component's lifetime; nothing removes them.
                controller.OnBrokendown += b => Log(b, "broken down");
                controller.OnRepaired += b => Log(b, "repaired");
            }

            void Log(Breakdown breakdown, string what)
            {
                // These are looked up at each event. The machine needs an IEngineExtended and an
                // ISteer below it, or the format below throws on null.
                var engine = GetComponentInChildren<IEngineExtended>();
                var steer = GetComponentInChildren<ISteer>();
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "Breakdown {0} of {1} at {2:F1} s: {3}; engine {4:F0} C, hydraulic oil {5:F0} C, transmission oil {6:F0} C, steering {7:F2}",
                    breakdown.Id, name, Time.time, what, engine.engineTemperature, engine.hydraulicOilTemperature, engine.transmissionOilTemperature, steer.Effectiveness));
            }
        }

        public class OffroadLog : MonoBehaviour
        {
            IOffroad offroad;

            void Update()
            {
                var userVehicle = GetComponent<BaseUserVehicle>();
                if (offroad != null || userVehicle == null || !userVehicle.IsReady)
                    return;
                offroad = userVehicle.GetInteriorComponent<IOffroad>();
                offroad.OnOffroad += wheels => Log(userVehicle, wheels + " of " + userVehicle.VehicleBase.wheelCount + " wheels off the road");
                offroad.OnOnroad += () => Log(userVehicle, "on the road");
            }

            /// <summary>
            /// z is the distance ahead of the start, since Install lays the track along +z from the
            /// origin.
            /// </summary>
            void Log(BaseUserVehicle userVehicle, string state) => Debug.Log(string.Format(CultureInfo.InvariantCulture, "Offroad of {0} at {1:F1} s: {2} ({3:F0} m ahead)",
                name, Time.time, state, userVehicle.VehicleBase.transform.position.z));
        }

        // The brake assistant, on as the exercise's BRAKE_ASSISTANT says, and its modes
        public class BrakeAssistantLog : MonoBehaviour
        {
            IBrakeAssistantDevice device;

            void Update()
            {
                var userVehicle = GetComponent<BaseUserVehicle>();
                // This waits until the vehicle is ready, then subscribes once. A device already
                // set skips all later frames.
                if (device != null || userVehicle == null || !userVehicle.IsReady)
                    return;
                device = userVehicle.GetInteriorComponent<IBrakeAssistantDevice>();
                device.OnBrakeAssitantMode += mode => Debug.Log(string.Format(CultureInfo.InvariantCulture, "Brake assistant of {0} at {1:F1} s: {2}, speed {3:F1} km/h, {4:F0} m ahead",
                    name, Time.time, mode, userVehicle.VehicleBase.speed * 3.6f, Ahead(userVehicle.VehicleBase.transform)));
                var exercise = Boot.Project.Resolve<IContextService>().OriginalExerciseParameteres;
                // Init gets true only for the exact, case-sensitive value "ON"; a missing
                // parameter passes false.
                device.Init(exercise.TryGetValue("BRAKE_ASSISTANT", out var on) && on == "ON");
                Debug.Log("Brake assistant of " + name + ": " + device.CurrentState);
            }

            // The distance to the vehicle ahead, as the assistant looks for it (none: infinite)
            static float Ahead(Transform body) => Physics.Raycast(body.position + body.up, body.forward, out RaycastHit hit, 100f, LayerMask.GetMask("Vehicle")) ? hit.distance : float.PositiveInfinity;
        }

        // The instructor's buttons of the breakdowns that have one
        static readonly Dictionary<Id, int> Buttons = new Dictionary<Id, int>
        {
            { Id.Puncture, RewiredActions.Breakdown_Wheel_Puncture }, { Id.BlowoutLeftTire, RewiredActions.Breakdown_Blowout_Left_Tire },
            { Id.SuspensionFailure, RewiredActions.Breakdown_Break_Suspension }, { Id.WheelMisalignment, RewiredActions.Breakdown_Wheel_Misalignment },
            { Id.Overheating, RewiredActions.Breakdown_Overheating }, { Id.LowBatteryFailure, RewiredActions.Breakdown_Low_Battery },
            { Id.RotaryLightFailure, RewiredActions.Breakdown_Break_RotaryLight }, { Id.TransmissionBroken, RewiredActions.Breakdown_Break_Transmission },
            { Id.RearBrakeFailure, RewiredActions.Breakdown_Break_RearBrake }, { Id.SteeringBroken, RewiredActions.Breakdown_Break_Steer },
            { Id.HighEngineTemperatureAGX, RewiredActions.Breakdown_HighEngineTemperatureAGX },
            { Id.HighHydraulicOilTemperatureAGX, RewiredActions.Breakdown_HighHydraulicOilTemperatureAGX },
            { Id.HighTransmissionOilTemperatureAGX, RewiredActions.Breakdown_HighTransmissionOilTemperatureAGX },
            { Id.HighHydraulicOilTemperature, RewiredActions.Breakdown_HighHydraulicOilTemperature },
            { Id.LowTransmissionOilTemperature, RewiredActions.Breakdown_LowTransmissionOilTemperature },
        };

        static void AddButtons(GameObject root, Breakdown[] breakdowns)
        {
            // inputModules is a non-public field, read by reflection, so the root must carry a
            // ConfigurableInput.
            var modules = (BaseInputModule[])typeof(ConfigurableInput).GetField("inputModules", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .GetValue(root.GetComponent<ConfigurableInput>());
            var input = modules.OfType<BreakdownInput>().FirstOrDefault();
            // This reuses the rig's BreakdownInput when it has one, so repeated calls for a
            // machine fill one module rather than adding another.
            if (input == null)
                Vehicles.AddInputModules(root, input = new BreakdownInput());
            // Breakdowns without an entry in Buttons (SteeringBrokenGeneric,
            // HighCoolingLiquidTempDummy) get no button. A button's value is the breakdown's Id as
            // an int.
            foreach (var breakdown in breakdowns.Where(b => Buttons.ContainsKey(b.Id)))
                input.breakdowns.Add(new BaseInputModule.InputToValue { actionId = Buttons[breakdown.Id], value = (int)breakdown.Id });
        }

        // The breakdowns in the machine's breakdown controller, their buttons in its rig, its battery, the force feedback
        // that a blown tyre shakes, the smoke of its overheated engine and the log of each
        static void Breakdowns(System.Func<string, GameObject> prefab, string machine, Breakdown[] breakdowns)
        {
            string pieces = "Vehicles/" + machine + "/";
            var root = Resources.Load<GameObject>(pieces + "Root");
            root.GetComponent<BaseBreakdownController>().breakdowns.AddRange(breakdowns);
            AddButtons(root, breakdowns);
            // Breakdowns runs several times for one machine: the pickup and the trucks three
            // times, the motorcycle twice. Each run adds its breakdowns and buttons, but the
            // battery, force feedback and smoke are added only on the first run, which this log
            // marks.
            if (root.GetComponent<BreakdownLog>() != null)
                return;
            root.AddComponent<BreakdownLog>();
            root.AddComponent<Battery>();
            root.GetOrAddComponent<ForcefeedbackHardwareConnection>();
            var smoke = prefab(pieces + "OverheatSmoke");
            smoke.AddComponent<NetworkIdentity>();
            smoke.AddComponent<ParticleSystem>();
            var model = Resources.Load<GameObject>(pieces + "Model");
            var descriptor = model.AddComponent<OverHeatSmokeDescriptor>();
            descriptor.smokePrefab = smoke;
            // The offset is from the model's origin: 1.5 m up and 2 m forward.
            descriptor.smokePosition = new Vector3(0f, 1.5f, 2f);
        }

        public class BreakdownLog : MonoBehaviour
        {
            BaseBreakdownController controller;
            bool smoke, rotary;

            void Update()
            {
                var userVehicle = GetComponent<BaseUserVehicle>();
                if (userVehicle == null || !userVehicle.IsReady)
                    return;
                // The handlers are subscribed once, on the first ready frame, and never removed.
                if (controller == null)
                {
                    controller = GetComponent<BaseBreakdownController>();
                    controller.OnBrokendown += b => Log(userVehicle, b, "broken down");
                    controller.OnRepaired += b => Log(userVehicle, b, "repaired");
                }
                var lights = FindObjectOfType<VehicleLightsController>();
                bool smoking = Smoke(userVehicle), rotating = lights != null && lights.GetLightStatus(VehicleLightsController.LightID.Rotary);
                // This logs only on a change. The first ready frame logs if smoke or the rotary
                // light is already on.
                if (smoking != smoke || rotating != rotary)
                    Debug.Log(string.Format(CultureInfo.InvariantCulture, "Breakdowns of {0} at {1:F1} s: {2}, rotary light {3}", name, Time.time,
                        smoking ? "smoke rising" : "no smoke", rotating ? "on" : "off"));
                smoke = smoking;
                rotary = rotating;
            }

            /// <summary>
            /// Contains rather than equality, so a name with a suffix such as "(Clone)" still
            /// matches.
            /// </summary>
            static bool Smoke(BaseUserVehicle userVehicle) => userVehicle.Model3D.GetComponentsInChildren<ParticleSystem>().Any(p => p.isPlaying && p.name.Contains("OverheatSmoke"));

            // What the breakdowns change: the first wheel (its radius, grip, spring and toe), the battery and the
            // motorcycle's rear brake; the engine's smoke and the rotary light are logged as they change
            void Log(BaseUserVehicle userVehicle, Breakdown breakdown, string what)
            {
                var vehicle = userVehicle.VehicleBase;
                var parts = new List<string>();
                if (vehicle.wheelCount > 0)
                {
                    var wheel = vehicle.wheelState[0].wheelCol;
                    var friction = vehicle.GetWheelTireFriction(0);
                    parts.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1:F2} m, grip {2:F2}, spring {3:F0} N/m, toe {4:F0} deg",
                        wheel.name, vehicle.GetWheelRadius(0), friction != null ? friction.settings.adherentFriction : 1f, wheel.springRate,
                        Mathf.DeltaAngle(0f, wheel.transform.localEulerAngles.y)));
                }
                var battery = userVehicle.GetInteriorComponent<IBattery>();
                if (battery != null)
                    parts.Add(string.Format(CultureInfo.InvariantCulture, "battery {0:F2}", battery.FillRate));
                if (vehicle is VPTwoWheelController motorcycle)
                    parts.Add(string.Format(CultureInfo.InvariantCulture, "rear brake {0:F0} Nm", motorcycle.brakes.handbrakeTorque));
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "Breakdown {0} of {1} at {2:F1} s: {3}; ", breakdown.Id, name, Time.time, what) + string.Join(", ", parts));
            }
        }
    }
}
