using UnityEngine;

/// <summary>Marks the graphics of a traffic vehicle (a vehicle of the scenery that the trainee does not drive).</summary>
public class SMKTrafficVehicleGraphicsDescriptor : MonoBehaviour
{
}
