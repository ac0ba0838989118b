/*
 * Vehicle component that only holds inspector references to the bucket area, bucket base and
 * emptying particle generator.
 */
using UnityEngine;
using AGXUnity;
using VehicleDynamics.ComponentBasedModel;


public class BucketAreasManager : BaseVehicleComponent
{
    [SerializeField]
    public BuckektArea bucketArea;
    [SerializeField]
    public BucketBase bucketBase;
    [SerializeField]
    public EmptyingParticleGenerator emptyingParticlesGenerator;
}
