using System.Collections.Generic;
using UnityEngine;

/// <summary>The wheels of a vehicle: the pivots of the wheels' variants, and the front and back wheels that turn.</summary>
public class WheelsPivotDescriptor : VehicleTextureDescriptor
{
    public List<Transform> FrontWheels = new List<Transform>();
    public List<Transform> BackWheels = new List<Transform>();
}
