/*
 * Serialized data holder for a crane: hook, beams, pistons, pivots and cargo rigidbody references,
 * a hook weight, a load limits table, and three values exposed through plain get/set properties.
 */
using UnityEngine;

public class CraneDescriptor : MonoBehaviour
{
    [SerializeField]
    private float _distanceExposed;

    [Header("Transform References")]
    public Transform Hook;

    public Transform MainBeam;

    public Transform[] Beams;

    public Transform Body;

    public Transform Elbow;
    public Transform[] Pistons;

    public Transform RayPivot;
    public Transform RadioPivot;
    public Transform RayBoomPivot;

    public Rigidbody CargoPivotRigidbody;

    [Header("Hook Weight")]
    public float HookWeight;

    [Header("Weight Table")]
    public LoadLimitsTableScriptableObject LoadLimitsTableScriptableObject;

    /// <summary>
    /// Reads and writes the serialized field directly, so a runtime value replaces the inspector
    /// value with no clamping or notification.
    /// </summary>
    public float DistanceExposed
    {

        get => _distanceExposed;
        set => _distanceExposed = value;

    }

    [SerializeField]
    private float _boomHeight;

    public float BoomHeight
    {
        get => _boomHeight;
        set => _boomHeight = value;
    }

    [SerializeField]
    private float _radio;

    public float Radio
    {
        get => _radio;
        set => _radio = value;
    }
}
