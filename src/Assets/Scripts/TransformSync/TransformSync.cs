using UnityEngine;

/// <summary>
/// Synchronizes the transforms of an object over the network. The vehicle service keeps the ones of the objects that
/// move apart from the machine (IVehicleService.AddTransformSync).
/// </summary>
public class TransformSync : MonoBehaviour
{
}
