/*
 * Component referencing a traffic car's animator, its dust particles, and the clone of those
 * particles made by the graphics creator.
 */
using UnityEngine;

public class SMKTrafficVehicleGraphicsDescriptor : MonoBehaviour
{
    public Animator VehicleAnimator;
    public ParticleSystem DustParticle;
    public ParticleSystem DustParticleClone;
}
