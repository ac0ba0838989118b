/*
 * Lists the wheel transforms of a vehicle, axle by axle.
 */
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
public class WheelsDescriptor : BaseVehicleDescriptor
{
    public Axle[] axles = new Axle[0];

    /// <summary>
    /// Goes left then right within each axle, in axle order. Null wheels or transforms are skipped,
    /// so two axles with one wheel missing give three entries.
    /// </summary>
    public List<Transform> GetAllTransformWheels()
    {
        var wheels = new List<Transform>();
        foreach (Axle axle in axles)
        {
            AddWheel(wheels, axle.leftWheel);
            AddWheel(wheels, axle.rightWheel);
        }
        return wheels;
    }

    private static void AddWheel(List<Transform> wheels, Wheel wheel)
    {
        if (wheel != null && wheel.wheel != null)
        {
            wheels.Add(wheel.wheel);
        }
    }

    [System.Serializable]
    public class Axle
    {
        public Wheel leftWheel;
        public Wheel rightWheel;
    }

    [System.Serializable]
    public class Wheel
    {
        [NotNull] public Transform wheel;
    }
}
