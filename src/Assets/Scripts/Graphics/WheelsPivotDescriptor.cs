/*
 * Adds front and back wheel transform lists to the shared variant-pivot descriptor.
 */
using System.Collections.Generic;
using UnityEngine;

public class WheelsPivotDescriptor : VehicleTextureDescriptor
{
    public List<Transform> FrontWheels = new List<Transform>();
    public List<Transform> BackWheels = new List<Transform>();
}
