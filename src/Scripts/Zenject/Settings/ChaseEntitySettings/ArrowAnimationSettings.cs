/*
 * Serialized values for the chase-arrow bob and spin, bound as a single instance by
 * FreeRoutesSettingsInstaller; there is no logic here, and the units are given in the tooltips.
 */
using System;
using UnityEngine;

[Serializable]
public class ArrowAnimationSettings
{
    [Tooltip("In meters. Whole movement range, half to each size. Set to 1 means 0.5 up and 0.5 down occilation so that the whole is 1")]
    public float vertWholeMeterRange;
    [Tooltip("Complete oscilations per second")]
    public float occPerSec;
    [Tooltip("Revolutions per second")]
    public float yawRevsPerSec;
    [Tooltip("This is the distance from the vehicle's roof to the arrow button when the arrow is at the lowest point in the occilation")]
    public float vehicleRoofMargin;

}
