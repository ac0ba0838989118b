/*
 * Holds only the rotating seat transform of a backhoe loader.
 */
using UnityEngine;

public class BackhoeLoaderSeatDescriptor : BaseVehicleDescriptor
{
    public Transform RotatingSeat;
}
