/*
 * Holds a sand plane's mound objects as plain references, with no logic.
 */
using UnityEngine;

public class SandPlaneDescriptor : BaseVehicleDescriptor
{
    public GameObject[] sandMounds;
}
