/*
 * Forwards this object's Unity collision enter and exit callbacks as C# events for other code to
 * subscribe to. When nothing is subscribed, the callbacks do nothing.
 */
using System;
using UnityEngine;

public class CargoColliderRelay : MonoBehaviour
{
    public event Action<Collision> OnCargoCollisionEnter;
    public event Action<Collision> OnCargoCollisionExit;

    private void OnCollisionEnter(Collision collision)
    {
        OnCargoCollisionEnter?.Invoke(collision);
    }

    private void OnCollisionExit(Collision collision)
    {
        OnCargoCollisionExit?.Invoke(collision);
    }
}
