using System;
using UnityEngine;

/// <summary>
/// Relays the collisions of a crane cargo, so that others (the infractions) listen to them.
/// </summary>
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
