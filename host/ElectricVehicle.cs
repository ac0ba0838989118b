/*
 * Assembles the electric van from vehicle pieces: physics made of a rigidbody, the electric
 * vehicle controller, motor settings, a box and four wheels, and a root with the motor, engine
 * component, a dummy fuel tank, the pickup cockpit's input modules and a periodic log.
 * MotorSettings writes the motor's power and rpm limits into the controller's internal motor when
 * it wakes. The van's infractions are registered filtered to driving without lights.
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
using VehiclePhysics.Specialized;

namespace Host
{
    public static partial class Vehicles
    {
        public const string ElectricVan = "Renault_Kangoo_Etech";

        // The electric van: VPP's electric vehicle controller, its motor as the engine, a tank that burns nothing
        static MotorVehiclePieceCollection ElectricVanPieces(System.Func<string, GameObject> prefab)
        {
            var van = VppPieces(prefab, ElectricVan, UserVehicleId.Renault_Kangoo_Etech, ElectricVanPhysics, root =>
            {
                root.AddComponent<ElectricConfigurableMotorVehicle>();
                root.AddComponent<UserVehicleMotor>();
                root.AddComponent<ElectricEngineComponent>();
                root.AddComponent<DummyFuelTank>();
                // This call passes no extra modules, so the input gets the cockpit's five modules
                // in their listed order.
                SetField(root.AddComponent<ConfigurableInput>(), "inputModules", PickupCockpit().ToArray());
                root.AddComponent<ElectricVanLog>();
            });
            // This takes the FuelTank off the loaded Root object; DestroyImmediate removes it at
            // once instead of at the end of the frame.
            Object.DestroyImmediate(Resources.Load<GameObject>("Vehicles/" + ElectricVan + "/Root").GetComponent<FuelTank>());
            van.lightsPrefab = Lights(prefab, ElectricVan);
            Resources.Register(UserVehicleHelper.InfractionsFolder + ElectricVan, Infractions.Filter(TellaDor.Services.Infraction.InfractionId.NoLightsWhileDriving));
            return van;
        }

        // The pickup's cockpit (the throttle on the physics' input), and the vehicle's own modules
        static List<BaseInputModule> PickupCockpit(params BaseInputModule[] more)
        {
            var modules = new List<BaseInputModule>
            {
                new VehicleKeyInput { key1Button = RewiredActions.Vehicle_Key1, key2Button = RewiredActions.Vehicle_Key2 },
                new AxisInput { inputActionId = RewiredActions.Vehicle_Throttle, axisId = InputData.Throttle },
                new BrakesInput { brakeAxis = RewiredActions.Vehicle_Brake },
                new SteeringWheelInput { inputActionId = RewiredActions.Vehicle_Wheel },
                new DumperVPPGearComponentInput(),
            };
            // Any extra modules go after the five base ones, behind the key, throttle, brake,
            // wheel and gear inputs, in the order they were passed.
            modules.AddRange(more);
            return modules;
        }

        // A van of 1.6 t: a 90 kW motor up to 11000 rpm on four wheels of 0.32 m
        static void ElectricVanPhysics(GameObject go)
        {
            go.AddComponent<Rigidbody>().mass = 1600f;
            go.AddComponent<VPElectricVehicleController>();
            // MotorSettings must come after the controller: it reads the controller in Awake,
            // which AddComponent runs straight away on an active object, so the reverse order
            // would find no controller.
            go.AddComponent<MotorSettings>();
            go.AddComponent<VPPIntegration>();
            Box(go, new Vector3(0f, 0.9f, 0f), new Vector3(1.9f, 1.8f, 4.5f));
            go.AddComponent<GearboxController>();
            Wheels(go, 0.8f, 1.4f, -1.3f, 0.32f);
        }

        // The motor's settings, as the controller's inspector holds them (the stand-in keeps them on its motor)
        public class MotorSettings : MonoBehaviour
        {
            void Awake()
            {
                // The controller's motor is reached through GetInternalObject, and the cast
                // assumes that call returns an ElectricMotor.
                var motor = (ElectricMotor)GetComponent<VPElectricVehicleController>().GetInternalObject(typeof(ElectricMotor));
                motor.settings.maxPower = 90f;
                motor.settings.maxRpm = 11000f;
            }
        }

        public class ElectricVanLog : Kinds.Log
        {
            protected override void Describe(IVehicle vehicle)
            {
                // The IEngine is cast to ElectricEngineComponent to read MaxRpm, so this log needs
                // the root's engine to be that component, as the van's pieces add it.
                var motor = vehicle.GetInteriorComponent<IEngine>();
                var tank = vehicle.GetInteriorComponent<IFuelTank>();
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "Electric van at {0:F0} s: motor {1} {2:F0} rpm of {3:F0}, power {4:F1}, speed {5:F1} km/h, fuel rate {6:F1} ({7})",
                    Time.time, motor.IsWorking() ? "on" : "off", motor.Rpm(), ((ElectricEngineComponent)motor).MaxRpm, motor.Power(),
                    vehicle.GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour(), tank.FuelRate, tank.GetType().Name));
            }
        }
    }
}
