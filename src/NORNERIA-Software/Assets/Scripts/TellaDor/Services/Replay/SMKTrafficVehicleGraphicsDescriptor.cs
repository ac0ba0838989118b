using UnityEngine;

/// <summary>
/// Marks the graphics of a traffic vehicle (a vehicle of the scenery that the trainee does not drive): its animator
/// (a cyclist's pedalling, a scooter's turning) and its dust, a clone of the dust particles made for this vehicle.
/// </summary>
public class SMKTrafficVehicleGraphicsDescriptor : MonoBehaviour
{
    public Animator VehicleAnimator;
    public ParticleSystem DustParticle;
    public ParticleSystem DustParticleClone;
}
