/*
 * Prepares a bucket prop for remote clients. Once the behaviour is authorized, an instance without
 * authority initializes its BucketManager against the scene's DeformableTerrain in Instructor
 * mode. It also points the particle detector at that terrain and turns off the AGX RigidBody, so
 * this copy does not run its own physics. sendRate is 0.
 */
using AGXUnity;
using AGXUnity.Model;
using TellaDor.SimulatorModes;
using UnityEngine;

public class LoadedAssetNetBehaviour : NetAuthorityBehaviour
{
    public LayerMask destinyLayer = 1;

    private LayerMask oldLayer;

    private bool initialized;
    private int layerIndex;

    private void Update()
    {
        // Polls until authorized; initialized is set before the authority check, so even the owner
        // stops checking and InitAsset runs at most once.
        if(initialized) {
            return;
        }

        if(!authorized) {
            return;
        }

        initialized = true;

        if(hasAuthority) {
            return;
        }

        InitAsset();
    }

    private void InitAsset()
    {
        var bucket = gameObject.GetComponentInChildren<BucketManager>();
        var detector = gameObject.GetComponentInChildren<AGXParticlesDetector>();
        var terrain = FindObjectOfType<DeformableTerrain>();

        // Without a BucketManager, the detector and rigid body are left untouched.
        if(bucket is null) {
            return;
        }

        bucket.InitializedByService(terrain, Mode.Instructor);
        detector?.SetDeformableTerrain(terrain);
        var rb = gameObject.GetComponent<RigidBody>();
        
        if(rb.IsNotNull())
        {
            rb.enabled = false;
        }
    }

    protected override void AddBehaviourToGameObject()
    {
    }

    protected override bool ShouldAddBehaviour()
    {
        // Only objects tagged as AGX bucket props through a MultiTag get this behaviour.
        return GetComponent<MultiTag>().IsNotNull() && GetComponent<MultiTag>().Tags.Contains(Tags.AGXBucketProp);
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 0;
    }
}
