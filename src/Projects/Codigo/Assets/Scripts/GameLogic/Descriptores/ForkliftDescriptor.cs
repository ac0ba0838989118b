/*
 * Holds the fork and rail piston transforms and the mast animator.
 */
using UnityEngine;

public class ForkliftDescriptor : BaseVehicleDescriptor
{
    public Transform Fork;
    public Transform RailPiston;
    public Animator MastAnimatorController;
}
