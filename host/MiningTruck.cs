using System.Collections.Generic;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using VehicleFactory;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace Host
{
    /// <summary>
    /// The diesel-electric mining truck (Vehicle Physics Pro's VPDieselElectricController2 under the program's
    /// DieselElectricConfigurableMotorVehicle): its diesel generator drives the two AC motors of its rear axle, each of
    /// a side's twin wheels; it drives with the truck's cockpit.
    /// </summary>
    public static partial class Vehicles
    {
        public const string MiningTruck = "Caterpillar_798AC";

        static MotorVehiclePieceCollection MiningTruckPieces(System.Func<string, GameObject> prefab)
        {
            var truck = VppPieces(prefab, MiningTruck, UserVehicleId.Caterpillar_798AC, MiningTruckPhysics, root =>
            {
                root.AddComponent<DieselElectricConfigurableMotorVehicle>();
                root.AddComponent<UserVehicleMotor>();
                TruckInput(root);
            });
            truck.lightsPrefab = Lights(prefab, MiningTruck);
            return truck;
        }

        // A truck of 200 t empty: a 2 MW diesel generator, two AC motors of 1.4 MW through their 35:1 reductions, two
        // steering front wheels and twin rear wheels of 1.9 m, and a hidden wheel that the generator turns.
        static void MiningTruckPhysics(GameObject go)
        {
            go.AddComponent<Rigidbody>().mass = 200000f;
            var controller = go.AddComponent<VPDieselElectricController2>();
            controller.engine.idleRpm = 700f;
            controller.engine.idleRpmTorque = 6000f;
            controller.engine.peakRpm = 1500f;
            controller.engine.peakRpmTorque = 13000f;
            controller.engine.maxRpm = 2000f;
            controller.acMotors.maxPower = 1400f;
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
            controller.wheelFL = Wheel("FrontLeftWheel", -2.6f, 3f);
            controller.wheelFR = Wheel("FrontRightWheel", 2.6f, 3f);
            controller.wheelRL0 = Wheel("RearLeftOuterWheel", -3f, -3f);
            controller.wheelRL1 = Wheel("RearLeftInnerWheel", -1.6f, -3f);
            controller.wheelRR1 = Wheel("RearRightInnerWheel", 1.6f, -3f);
            controller.wheelRR0 = Wheel("RearRightOuterWheel", 3f, -3f);
            controller.dummyWheel = Wheel("GeneratorWheel", 0f, 0f);
            go.AddComponent<VPPIntegration>();
            Box(go, new Vector3(0f, 3.5f, 0f), new Vector3(7.5f, 7f, 15f));
            go.AddComponent<GearboxController>();
        }
    }
}
