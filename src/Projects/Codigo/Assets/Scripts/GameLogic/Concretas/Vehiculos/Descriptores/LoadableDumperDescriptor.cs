/*
 * Plain data holder, with no logic, for the raycast origins, bucket transforms and minimum spawn
 * heights of a loadable dumper.
 */
using UnityEngine;

internal class LoadableDumperDescriptor : BaseVehicleDescriptor
{
    //Raycast detection
    public Transform raycastLateralDumperPosition;
    public Transform raycastBackDumperPosition;
    public Transform excavatorFrontPosition;
    public Transform backBucketTransform;
    public Transform lateralBucketTransform;
    public float minHeightToLateralSpawn;
    public float minHeightToBackSpawn;
}
