/*
 * Knocks a cone over when the user's vehicle enters its trigger, then puts it back after each
 * completed spawn. Start caches the rigidbody, the child colliders and the starting pose. A
 * non-trigger collider on the P_UserVehicle layer makes the cone ignore every collider of that
 * vehicle and its trailers, switches the cone to dynamic physics, throws it with the vehicle's
 * velocity and plays a collision sound. The spawn-completed event restores kinematic mode, the
 * stored pose, trigger colliders and vehicle collisions.
 */
using System.Collections.Generic;
using TellaDor.Services.Audio;
using VehicleDynamics;
using Zenject;
using UnityEngine;

public class ConeInteraction : MonoBehaviour
{
    public enum ConeStatus
    {
        NORMAL = 0,
        KNOCKED = 1,
        OFF = 2
    }

    /// <summary>
    /// Only NORMAL lets a trigger entry knock the cone; once KNOCKED, further entries are ignored
    /// until a completed spawn resets the cone.
    /// </summary>
    public ConeStatus knockedDown = ConeStatus.NORMAL;

    private IVehicleService _vehicleService;
    private IVehicle _query;
    private Rigidbody rb;
    private Transform userVehicle;
    private Vector3 knockSpeed;
    private Collider[] colliders;
    private List<Collider> vehicleColliders;
    private RaycastHit hit;
    private Quaternion originalRotation;
    private Vector3 originalPosition;
    
    protected IGlobalAudioService globalAudioService;

    /// <summary>
    /// Write-only; Start overwrites it with the transform's position, so only a value set after
    /// Start is used by the next reset.
    /// </summary>
    public Vector3 OriginalPosition
    {
        set => originalPosition = value;
    }

    [Inject]
    private void ResolveDependencies(VehicleDynamics.IVehicleService vs, TellaDor.Services.Audio.IGlobalAudioService _globalAudioService)
    {
        _vehicleService = vs;
        globalAudioService = _globalAudioService;
        _vehicleService.OnCompletedSpawn += OnSpawnCompleted;
    }
    
    private void OnSpawnCompleted()
    {
        knockedDown = ConeStatus.NORMAL;
        // Switching back to kinematic without gravity holds the cone at the restored pose instead
        // of letting it fall.
        rb.isKinematic = true;
        rb.useGravity = false;
        transform.position = originalPosition;
        transform.rotation = originalRotation;
        // As triggers, the idle cone's colliders do not physically block vehicles but still raise
        // OnTriggerEnter.
        DisableColliders();
        // vehicleColliders is null until the first knock, so a reset before any hit skips
        // re-enabling collisions.
        if (ObjectUtil.IsNotNull(vehicleColliders))
        {
            foreach (var vColl in vehicleColliders)
            {
                foreach (var coll in colliders)
                {
                    Physics.IgnoreCollision(vColl, coll, false);
                }
            }
        }
    }

    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody>();
        colliders = GetComponentsInChildren<Collider>();
        originalPosition = transform.position;
        originalRotation = transform.rotation;
    }

    void OnTriggerEnter(Collider other)
    {
        // Trigger colliders on other objects are ignored, so only solid geometry can knock the
        // cone.
        if (other.isTrigger)
        {
            return;
        }
        if (knockedDown != ConeStatus.NORMAL)
        {
            return;
        }
        
        if (LayerMask.LayerToName(other.gameObject.layer) == "P_UserVehicle")
        {
            userVehicle = other.transform;
            var vehicleRb = GetVehicleRigidbody(other);
            
            vehicleColliders = CollectAllColliders(vehicleRb);
            DisableInteractions();

            EnablePhysics();
            KnockDown(vehicleRb);
            PlayCollisionSound();
        }
    }

    /// <summary>
    /// Looks on the collider's object, then its children, then its parents, and returns the first
    /// rigidbody found or null.
    /// </summary>
    private Rigidbody GetVehicleRigidbody(Collider other)
    {
        Rigidbody vehicleRb = null;
        vehicleRb = other.gameObject.GetComponent<Rigidbody>();
        if (vehicleRb != null)
        {
            return vehicleRb;
        }
        vehicleRb = other.gameObject.GetComponentInChildren<Rigidbody>();
        if (vehicleRb != null)
        {
            return vehicleRb;
        }
        vehicleRb = other.gameObject.GetComponentInParent<Rigidbody>();
        return vehicleRb;
    }
    
    private List<Collider> CollectAllColliders(Rigidbody vehicleRb)
    {
        vehicleColliders = new List<Collider>();
        vehicleColliders.AddRange(vehicleRb.gameObject.GetComponentsInChildren<Collider>());

        // Trailer colliders are included so the falling cone also passes through the whole towed
        // combination.
        if (_vehicleService.Trailers.Length != 0)
        {
            for (int i = 0; i < _vehicleService.Trailers.Length; i++)
            {
                vehicleColliders.AddRange(_vehicleService.Trailers[i].GetComponentsInVehicle<Collider>());
            }
        }

        return vehicleColliders;
    }
    
    private void DisableInteractions()
    {
        foreach (var vColl in vehicleColliders)
        {
            foreach (var coll in colliders)
            {
                Physics.IgnoreCollision(vColl, coll, true);
            }
        }
    }
    
    private void EnablePhysics()
    {
        rb.isKinematic = false;
        rb.useGravity = true;
        EnableColliders();
    }
    
    private void KnockDown(Rigidbody vehicleRb)
    {
        // Example: a vehicle moving at 10 m/s launches the cone at 15 m/s in the same direction,
        // and the two torques then set it spinning.
        rb.velocity = vehicleRb.velocity * 1.5f;
        rb.AddRelativeTorque(userVehicle.right * 20);
        rb.AddRelativeTorque(userVehicle.forward * 20);
        knockedDown = ConeStatus.KNOCKED;
    }
    
    private void PlayCollisionSound()
    {
        globalAudioService.PlayEvent(AudioConstants.Event.Collision_Low, _vehicleService.MainVehicle.Model3D);
    }

    
    private void DisableColliders()
    {
        foreach (var coll in colliders)
        {
            coll.isTrigger = true;
        }
    }
    
    private void EnableColliders()
    {
        foreach (var coll in colliders)
        {
            coll.isTrigger = false;
        }
    }
}
