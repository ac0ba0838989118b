/*
 * Re-raises this object's trigger-enter messages as a C# event, passing the other collider and
 * this GameObject.
 */
using System;
using UnityEngine;

public class RigidBodyObservable : MonoBehaviour
{
    public event Action<Collider, GameObject> OnTriggerEnterObserver;

    private void OnTriggerEnter(Collider other)
    {
        OnTriggerEnterObserver?.Invoke(other, gameObject);
    }
}
