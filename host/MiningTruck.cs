/*
 * Builds the mining truck's pieces through VppPieces. The root callback adds the diesel-electric
 * vehicle, the motor, the dumper components, a load component tuned to Payload, the log and the
 * rigid frame hauler's input. MiningTruckPhysics makes the body, its controller and wheels, a
 * collision box, the dump body's joint, the cargo and the unload container. After that, the
 * truck's loaded Model and Root resources get the box's visuals, the gearbox and the brakes.
 * DumperLog writes a line whenever the active sand mound or the unloading particles change.
 */
using System.Collections.Generic;
using System.Globalization;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Input;
using VehicleFactory;
using VehiclePhysics;
using VehiclePhysics.Specialized;
using VehiclePhysics.Utility;

namespace Host
{
    public static partial class Vehicles
    {
        /// <summary>
        /// Used both as the piece name and in the "Vehicles/..." resource paths below.
        /// </summary>
        public const string MiningTruck = "Caterpillar_798AC";

        static MotorVehiclePieceCollection MiningTruckPieces(System.Func<string, GameObject> prefab)
        {
            var truck = VppPieces(prefab, MiningTruck, UserVehicleId.Caterpillar_798AC, MiningTruckPhysics, root =>
            {
                root.AddComponent<DieselElectricConfigurableMotorVehicle>();
                root.AddComponent<UserVehicleMotor>();
                root.AddComponent<DumperVPPComponent>();
                // A fresh parameters asset per build, whose optimal load is the shared Payload.
                var parameters = ScriptableObject.CreateInstance<DumperLoadParameters>();
                parameters.optimalLoadWeight = Payload;
                SetField(root.AddComponent<DumperLoadComponent>(), "dumperLoadParameters", parameters);
                root.AddComponent<DumperLog>();
                // The dump lever: up, down, hold and float (the rigid frame hauler's)
                TruckInput(root, new RigidFrameHaulerInput());
            });
            // Model and Root are loaded by the machine's path and then changed in place.
            truck.lightsPrefab = Lights(prefab, MiningTruck);
            DumpBodyModel(Resources.Load<GameObject>("Vehicles/" + MiningTruck + "/Model"));
            DumperGearbox(Resources.Load<GameObject>("Vehicles/" + MiningTruck + "/Root"));
            return truck;
        }

        // A truck of 200 t empty: a 2 MW diesel generator, two AC motors of 1.4 MW through their 35:1 reductions, two
        // steering front wheels and twin rear wheels of 1.9 m, and a hidden wheel that the generator turns.
        static void MiningTruckPhysics(GameObject go)
        {
            // 200000 kg, the truck empty.
            go.AddComponent<Rigidbody>().mass = 200000f;
            var controller = go.AddComponent<VPDieselElectricController2>();
            // The torque rises from 6000 at the 700 rpm idle to 13000 at the 1500 rpm peak, with a
            // 2000 rpm ceiling.
            controller.engine.idleRpm = 700f;
            controller.engine.idleRpmTorque = 6000f;
            controller.engine.peakRpm = 1500f;
            controller.engine.peakRpmTorque = 13000f;
            controller.engine.maxRpm = 2000f;
            controller.acMotors.maxPower = 1400f;
            // Each wheel sits at a height equal to its 1.9 radius, so its bottom is level with the
            // root's origin; each wheel weighs 2500.
            VPWheelCollider Wheel(string name, float x, float z)
            {
                var wheel = new GameObject(name);
                wheel.transform.SetParent(go.transform, false);
                wheel.transform.localPosition = new Vector3(x, 1.9f, z);
                var collider = wheel.AddComponent<VPWheelCollider>();
                collider.radius = 1.9f;
                collider.mass = 2500f;
                return collider;
            }
            // Front wheels are 5.2 apart and the rear twins 6 (outer) and 3.2 (inner), on axles 6
            // apart; the generator wheel sits at the origin.
            controller.wheelFL = Wheel("FrontLeftWheel", -2.6f, 3f);
            controller.wheelFR = Wheel("FrontRightWheel", 2.6f, 3f);
            controller.wheelRL0 = Wheel("RearLeftOuterWheel", -3f, -3f);
            controller.wheelRL1 = Wheel("RearLeftInnerWheel", -1.6f, -3f);
            controller.wheelRR1 = Wheel("RearRightInnerWheel", 1.6f, -3f);
            controller.wheelRR0 = Wheel("RearRightOuterWheel", 3f, -3f);
            controller.dummyWheel = Wheel("GeneratorWheel", 0f, 0f);
            go.AddComponent<VPPIntegration>();
            // A 7.5 by 7 by 15 box centred at 3.5 spans from the ground up to 7.
            Box(go, new Vector3(0f, 3.5f, 0f), new Vector3(7.5f, 7f, 15f));
            // The box on its hinge at the back, the cargo that it carries and the box as the container that unloads it
            var control = go.AddComponent<DumperControl>();
            // The hinge has the same local position as the model's DumpBody, so the model's box
            // and the physical box share a pivot.
            control.dumpBodyJoint = VehicleJoint(go, "DumpBody", new Vector3(0f, 3.2f, -6f));
            go.AddComponent<VariableCargo>().loadedMass = Payload;
            // The joint's container takes at most Payload, the same mass that VariableCargo
            // carries when loaded.
            SetField(control.dumpBodyJoint.gameObject.AddComponent<UnloadZoneContainer>(), "maxCargo", Payload);
        }

        // The 798's gearbox (D1 while the box is up) on the dumper's brakes, which heat by the engine, the slope and the load
        static void DumperGearbox(GameObject root)
        {
            root.AddComponent<EngineVPPComponent>();
            root.AddComponent<InclinometerComponent>();
            // Every build gets its own brake parameters from DumperBrakesParameters.
            SetField(root.AddComponent<ElectricDumperVPPBrakes>(), "brakesParameters", DumperBrakesParameters());
            root.AddComponent<Dumper798GearboxComponent>();
        }

        // The dumpers' brake oil: it heats with the brakes, the load and the slope, and cools with the engine's rpm
        static DumperBrakesParametersScriptableObject DumperBrakesParameters()
        {
            var brakes = ScriptableObject.CreateInstance<DumperBrakesParametersScriptableObject>();
            // The critical temperature of 120 is 100 above the 20 of the air.
            brakes.atmosphereTemperature = 20f;
            brakes.tempCritical = 120f;
            brakes.brakeHeatingCoefficient = 0.05f;
            brakes.brakeCoolingCoefficient = 0.01f;
            brakes.brakeRedZonerMultiplier = 2f;
            brakes.coolingRPMReference = 1800f;
            brakes.loadMultiplier = 1f;
            brakes.inclinationMultiplier = 1f;
            // Below a slope of 3, the slope adds no brake heating.
            brakes.minSlopeToHeatinBrakes = 3f;
            return brakes;
        }

        /// <summary>
        /// 300 t; it is the load's optimal weight, the cargo's loaded mass and the container's
        /// capacity, so changing it moves all three.
        /// </summary>
        const float Payload = 300000f;   // kg

        // The model's box, which follows the hinge, with the sand mounds of each load and the unloading's particles
        static void DumpBodyModel(GameObject model)
        {
            var box = new GameObject("DumpBody");
            box.transform.SetParent(model.transform, false);
            box.transform.localPosition = new Vector3(0f, 3.2f, -6f);
            // Thirteen mounds under the box, which the sand plane descriptor holds and DumperLog
            // indexes.
            var mounds = SandMounds(box.transform, 13);
            model.AddComponent<SandPlaneDescriptor>().sandMounds = mounds;
            ParticleSystem Particles(string name)
            {
                var particles = new GameObject(name);
                particles.transform.SetParent(box.transform, false);
                // Each effect starts 1 behind the box's pivot.
                particles.transform.localPosition = new Vector3(0f, 0f, -1f);
                return particles.AddComponent<ParticleSystem>();
            }
            var descriptor = model.AddComponent<DumperVPPDescriptor>();
            descriptor.BucketTransform = box.transform;
            descriptor.fxParticlesEmptiyingSmoke = Particles("EmptyingSmoke");
            descriptor.fxParticlesEmptiyingStones = Particles("EmptyingStones");
            descriptor.fxParticlesAmbiental = Particles("Ambient");
        }

        public class DumperLog : MonoBehaviour
        {
            /// <summary>
            /// Starts empty; a state line is never empty, so the first ready frame always logs.
            /// </summary>
            string logged = "";
            UnloadZoneContainer container;
            /// <summary>
            /// Adds up the cargo that the container reports between two log lines.
            /// </summary>
            float told;

            void LateUpdate()
            {
                var userVehicle = GetComponent<BaseUserVehicle>();
                // Returns until the user vehicle is ready and its descriptor can be found.
                var descriptor = userVehicle != null && userVehicle.IsReady ? userVehicle.GetComponentInVehicle<DumperVPPDescriptor>() : null;
                if (descriptor == null)
                    return;
                if (container == null)
                {
                    // Cached, so the handler is subscribed only once.
                    container = userVehicle.GetComponentInVehicle<UnloadZoneContainer>();
                    container.OnCargoVariationInZone += (cargo, zone) => told += cargo;
                }
                // FindIndex gives the first active mound, or -1 when none is active, which prints
                // "no sand mound".
                int mound = System.Array.FindIndex(userVehicle.GetComponentInVehicle<SandPlaneDescriptor>().sandMounds, m => m.activeSelf);
                string state = string.Format(CultureInfo.InvariantCulture, "{0}, {1}", mound < 0 ? "no sand mound" : "sand mound " + mound,
                    descriptor.fxParticlesEmptiyingStones.isPlaying ? "unloading particles playing" : "no unloading particles");
                // Logs only on a change, for example when mound 3 gives way to mound 4 or the
                // particles start.
                if (state == logged)
                    return;
                logged = state;
                var dumper = userVehicle.Dynamics.GetInteriorComponent<IDumper>();
                var load = userVehicle.Dynamics.GetInteriorComponent<ILoad>();
                // The normalized load is multiplied by 100 for a percentage; the kilogram values
                // are divided by 1000 for tonnes.
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "Dumper {0} at {1:F1} s: box {2:F2}, load {3:F0} % ({4:F0} t), {5}; " +
                    "unload zone container told {6:F0} t, holds {7:F0} t", name, Time.time, dumper.DumpPosition, load.LoadValueNormalized * 100f,
                    load.GetCurrentLoad() / 1000f, state, told / 1000f, container.Cargo / 1000f));
                // Reset, so the next line shows only the cargo reported since this one.
                told = 0f;
            }
        }
    }
}
