using System;
using UnityEngine;

/// <summary>Tells its observers of the colliders that enter the trigger of its game object, with the game object.</summary>
public class RigidBodyObservable : MonoBehaviour
{
    public event Action<Collider, GameObject> OnTriggerEnterObserver;

    private void OnTriggerEnter(Collider other)
    {
        OnTriggerEnterObserver?.Invoke(other, gameObject);
    }
}
