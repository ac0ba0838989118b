using System.Collections.Generic;
using AGXUnity;
using UnityEngine;
using VehicleDynamics.AGX;
using VehicleDynamics.ComponentBasedModel;

namespace Host
{
    public static partial class Vehicles
    {
        // The forklift's wheels as its AGX components hold them (WheelsAGX, which BasicWheelsAGX gives as the machine's
        // IWheels): the front axle's wheels on their hinges, then the rear axle's, which also steer
        static void ForkliftWheels(GameObject machine, GameObject fake)
        {
            WheelsAGX.WheelAGXComponents Wheel(string side)
            {
                var wheel = new WheelsAGX.WheelAGXComponents();
                SetField(wheel, "_angularConstraint", fake.transform.Find(side + "Axle").GetComponent<Constraint>());
                SetField(wheel, "_steerConstraint", fake.transform.Find(side + "Steer")?.GetComponent<Constraint>());
                SetField(wheel, "_wheelRigidbody", fake.transform.Find(side + "Wheel").GetComponent<RigidBody>());
                return wheel;
            }
            var wheels = machine.AddComponent<WheelsAGX>();
            wheels.Axles = new List<WheelsAGX.AxleAGX>
            {
                new WheelsAGX.AxleAGX { Wheels = new List<WheelsAGX.WheelAGXComponents> { Wheel("FrontLeft"), Wheel("FrontRight") } },
                new WheelsAGX.AxleAGX { Wheels = new List<WheelsAGX.WheelAGXComponents> { Wheel("RearLeft"), Wheel("RearRight") } },
            };
            machine.AddComponent<BasicWheelsAGX>().WheelsAgx = wheels;
        }
    }
}
