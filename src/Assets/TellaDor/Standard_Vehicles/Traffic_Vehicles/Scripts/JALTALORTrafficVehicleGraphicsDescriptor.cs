using UnityEngine;

/// <summary>The graphics of a traffic vehicle: the chassis whose material shows its lights, and its dipped headlights.</summary>
public class JALTALORTrafficVehicleGraphicsDescriptor : MonoBehaviour
{
    public Renderer ChasisRenderer;

    /// <summary>The dipped headlights' prefab, if the vehicle has them.</summary>
    public GameObject DipLight;

    /// <summary>Where the dipped headlights hang: their object is its first child.</summary>
    public Transform DipLightPivot;

    /// <summary>The dipped headlights' object made from the pivot's.</summary>
    public GameObject DipLightClone;
}
