/*
 * Moves a front and a rear suspension bone to follow the main vehicle's wheel compression. Zenject
 * calls Resolve, which disables the component and subscribes to vehicle readiness. Awake stores
 * the bones' rest heights. OnVehicle fetches the wheel service, looks up the wheel indices and
 * re-enables the component, so Update runs only once wheels are known. Each frame, Update eases
 * each bone's height toward its rest height plus an offset, and tilts the rear bone.
 */
using Zenject;
using VehicleDynamics;
using UnityEngine;
using static VehiclePhysics.VehicleBase;

[DisallowMultipleComponent]
public class SuspensionDescriptor : BaseVehicleDescriptor
{
    public Transform FrontBoneTransform;
    public Transform RearBoneTransform;
    /// <summary>
    /// In degrees, since it feeds Quaternion.Euler.
    /// </summary>
    [Range(0, 20)] public float maxCompressionAngle = 10;
    [Range(0, 1)] public float frontCompression;
    [Range(0, 1)] public float rearCompression;
    [Range(-1, 1)] public float ratioF;
    [Range(-1, 1)] public float ratioR;
    IVehicleService _vehicleService;
    IVehicleInput _vehicleInput;
    IWheels _wheels;

    int _frontWheelIndex;
    int _rearWheelIndex;

    float _frontY;
    float _rearY;

    public float debugRearCompression;
    public float debugFrontCompression;



    [Inject]
    void Resolve(IVehicleService vehicleService)
    {
        // Keeps Update from reading _wheels before OnVehicle has assigned it.
        enabled = false;

        _vehicleService = vehicleService;
        _vehicleService.SubscribeVehicleReady(OnVehicle);
    }

    void Awake()
    {
        // The rest heights are captured once; Update targets them plus an offset, so offsets never
        // accumulate.
        _frontY = FrontBoneTransform.localPosition.y;
        _rearY = RearBoneTransform.localPosition.y;
    }
    void OnVehicle()
    {
        _vehicleInput = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleInput>();
        _wheels = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IWheels>();
        
        // Index lookups with 0 and 1 at the default position pick the two wheels that Update reads
        // as front and rear.
        _frontWheelIndex = _wheels.GetWheelIndex(0, WheelPosition.Default);
        _rearWheelIndex = _wheels.GetWheelIndex(1, WheelPosition.Default);
        enabled = true;
    }
    void Update()
    {
        var frontWheelState = (VehiclePhysics.VehicleBase.WheelState)_wheels.WheelStates()[_frontWheelIndex];
        var rearWheelState = (VehiclePhysics.VehicleBase.WheelState)_wheels.WheelStates()[_rearWheelIndex];

        // Exposes the raw compression values in the inspector.
        debugFrontCompression = frontWheelState.suspensionCompression;
        debugRearCompression = rearWheelState.suspensionCompression;

        // Compression is scaled by a ratio between -1 and 1. For example, 0.5 times -0.4 sets the
        // target 0.2 below the rest height.
        float f = frontWheelState.suspensionCompression * ratioF;
        float r = rearWheelState.suspensionCompression  * ratioR;

        // The Lerp factor is 30 times the frame time. At 60 fps it is 0.5, so each frame closes
        // half the remaining gap. Past about 33 ms per frame it reaches 1, and Lerp clamps to the
        // target.
        float speed = 30 * Time.deltaTime;
        Vector3 tempVariable = FrontBoneTransform.localPosition;
        FrontBoneTransform.localPosition = new Vector3(tempVariable.x, Mathf.Lerp(FrontBoneTransform.localPosition.y, _frontY + f, speed), tempVariable.z);

        Vector3 tempVariable2 = RearBoneTransform.localPosition;
        RearBoneTransform.localPosition = new Vector3(tempVariable2.x, Mathf.Lerp(RearBoneTransform.localPosition.y, _rearY + r, speed), tempVariable2.z);

        // The tilt uses the inspector value rearCompression, not the wheel state. For example, 0.5
        // with the default 10 gives 5 degrees about local x.
        float angle = maxCompressionAngle * rearCompression;
        RearBoneTransform.localRotation = Quaternion.Slerp(RearBoneTransform.localRotation, Quaternion.Euler(angle, 0, 0), speed);
    }

    public override bool ValidateDescriptor()
    {
        return base.ValidateDescriptor();
    }
    void OnValidate()
    {
        if (!ValidateDescriptor())
        {
            Debug.LogError("Wheels Descriptor error in: " + gameObject.name + " .Please check.", gameObject);
        }
    }
}
