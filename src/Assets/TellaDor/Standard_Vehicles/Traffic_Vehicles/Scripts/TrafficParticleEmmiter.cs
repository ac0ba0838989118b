/*
 * Initialize starts every child particle system, including inactive ones.
 */
using UnityEngine;

public class TrafficParticleEmmiter : MonoBehaviour
{
    public void Initialize()
    {
        foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>(true))
        {
            particles.Play();
        }
    }
}
