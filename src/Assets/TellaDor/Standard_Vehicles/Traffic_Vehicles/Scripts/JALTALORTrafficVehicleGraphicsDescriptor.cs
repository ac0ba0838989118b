/*
 * Holds inspector references to a traffic vehicle's chassis renderer and dip light objects.
 */
using UnityEngine;

public class JALTALORTrafficVehicleGraphicsDescriptor : MonoBehaviour
{
    public Renderer ChasisRenderer;

    public GameObject DipLight;

    public Transform DipLightPivot;

    public GameObject DipLightClone;
}
