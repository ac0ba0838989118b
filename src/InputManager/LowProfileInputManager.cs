/*
 * Routes mock low-profile loader input to a wheel loader drive train, the bucket and boom
 * controller, and the gearbox on the same GameObject. Continuous values are polled each Update
 * while external inputs are enabled. Gear lever and gear up/down actions arrive as events that are
 * subscribed in Start and removed in OnDestroy. All references are fetched in Start, so it must
 * run before Update or the handlers.
 */
using Mock;
using UnityEngine;
using VehicleDynamics; 
using VehicleDynamics.AGX;

[RequireComponent(typeof(MockLowProfileInput))]
[RequireComponent(typeof(WheelLoaderDriveTrain))]
[RequireComponent(typeof(WheelLoaderXEController))]

public class LowProfileInputManager : MonoBehaviour
{
    private MockLowProfileInput lowProfileInput;
    private WheelLoaderDriveTrain wheelLoaderDriveTrain;
    private WheelLoaderXEController lowProfileController;
    private LPR2900GearBox gearBox;

    private void Start()
    {
        lowProfileInput = GetComponent<MockLowProfileInput>();
        wheelLoaderDriveTrain = GetComponent<WheelLoaderDriveTrain>();
        lowProfileController = GetComponent<WheelLoaderXEController>();
        gearBox = GetComponent<LPR2900GearBox>();

        // Event handlers do not check externalInputsEnabled.
        lowProfileInput.EventGearShift += LeverGearChanged;
        lowProfileInput.EventDesireGearUp += DesireGearUp;
        lowProfileInput.EventDesireGearDown += DesireGearDown;
        lowProfileInput.EventThrottleDown += ToogleThrottleCap;

    }

    private void Update()
    {
        if (lowProfileInput.externalInputsEnabled)
        {
            UpdateIgnition();
            UpdateThrottle();
            UpdateSteer();
            UpdateClutch();
            UpdateBrakes();
            UpdateBucket();
            UpdateBoom();
            UpdateParking();
        }
    }

    private void UpdateIgnition()
    {
        // Acts only while the engine is off. The gearbox clutch is released before the engine
        // starts.
        if (lowProfileInput.Ignition && !wheelLoaderDriveTrain.IsEngineStarted())
        {
            gearBox.ClucthReleased();
            wheelLoaderDriveTrain.StartEngine(true);
            
        }
    }
    
    private void UpdateThrottle()
    {
        wheelLoaderDriveTrain.SetThrottle(lowProfileInput.Throttle);
    }

    private void UpdateBrakes()
    {
        // The front brake input drives the drive train's main brake.
        wheelLoaderDriveTrain.SetBrake(lowProfileInput.FrontBrake);
    }
    
    private void UpdateSteer()
    {
        // The steering sign is inverted before it reaches the controller.
        lowProfileController.SetSteer(-lowProfileInput.Steer);
    }

    private void UpdateClutch()
    {
        // The clutch value is forwarded unchanged every frame while polling is on.
        wheelLoaderDriveTrain.SetClutch(lowProfileInput.Clutch);
    }

    private void UpdateBucket()
    {
        lowProfileController.SetBucket(lowProfileInput.Bucket);
    }
    
    private void UpdateBoom()
    {
        lowProfileController.SetBoom(lowProfileInput.Boom);
    }
    
    private void UpdateParking()
    {
        wheelLoaderDriveTrain.SetHandBrake(lowProfileInput.Parking);
    }

    public void DesireGearUp()
    {
        gearBox.DesiredGearUp();
    }

    public void DesireGearDown()
    {
        gearBox.DesiredGearDown();
    }

    public void LeverGearChanged(LPR2900GearBox.LeverGears gear)
    {
        // The lever position is passed straight to the gearbox, which decides the resulting gear.
        gearBox.LeverGearChanged(gear);
    }

    public void ToogleThrottleCap()
    {
        
    }

    private void OnDestroy()
    {
        // Unsubscribes each handler. If Start never ran, lowProfileInput is null, and the
        // exception is printed instead of propagating.
        try
        {
            lowProfileInput.EventGearShift -= LeverGearChanged;
            lowProfileInput.EventDesireGearUp -= DesireGearUp;
            lowProfileInput.EventDesireGearDown -= DesireGearDown;
            lowProfileInput.EventThrottleDown -= ToogleThrottleCap;
        }
        catch (System.Exception e)
        {
            print("DumperInputManger destroyed " + e);
        }
    }
    
}
