using UnityEngine;

/// <summary>The traffic car's particles (exhaust, dust): they play once the car is made.</summary>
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
