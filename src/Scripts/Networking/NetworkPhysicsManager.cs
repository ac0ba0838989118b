/*
 * Turns off local physics on networked objects that another peer controls. Every frame it scans
 * all NetworkIdentity objects. For each client-side identity without authority, the first time it
 * is seen, every Rigidbody under each physics piece is made kinematic. Subclasses can redefine
 * what counts as a physics piece and what configuration is applied.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkPhysicsManager : MonoBehaviour
{
    /// <summary>
    /// Identities already handled; one that gains or loses authority later is not revisited.
    /// </summary>
    private readonly HashSet<NetworkIdentity> configured = new HashSet<NetworkIdentity>();

    private void Start()
    {
        Debug.Log("[NetworkPhysicsManager] " + GetType().Name + " in " + gameObject.scene.name + ": the physics of the networked objects that another station drives goes off here");
    }

    private void Update()
    {
        // FindObjectsOfType runs every frame and finds active objects only, so an identity still
        // inactive now is picked up once it becomes active.
        foreach (NetworkIdentity identity in FindObjectsOfType<NetworkIdentity>())
        {
            // The role checks come first, so only a qualifying identity is recorded; HashSet.Add
            // returns false for a repeat, which configures each identity once.
            if (!identity.isClient || identity.hasAuthority || !configured.Add(identity))
            {
                continue;
            }

            foreach (Transform piece in identity.GetComponentsInChildren<Transform>(true))
            {
                if (IsPhysicsPiece(piece.gameObject))
                {
                    DoPhysicsConfiguration(piece.gameObject);
                }
            }
        }
    }

    protected virtual bool IsPhysicsPiece(GameObject go)
    {
        return go.GetComponent<Rigidbody>() != null;
    }

    protected virtual void DoPhysicsConfiguration(GameObject remotePhysicsGo)
    {
        foreach (Rigidbody body in remotePhysicsGo.GetComponentsInChildren<Rigidbody>(true))
        {
            body.isKinematic = true;
        }

        Debug.Log("[NetworkPhysicsManager] " + remotePhysicsGo.name + " follows the network: its physics is off here");
    }
}
