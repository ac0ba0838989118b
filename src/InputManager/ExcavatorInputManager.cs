/*
 * Routes mock excavator input each frame to the track drive train, the swing, boom, stick and
 * bucket controller, and the gearbox. Polling happens only while external inputs are enabled. A
 * gear-mode event toggles between the rabbit and turtle modes.
 */
using Mock;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AGX;

[RequireComponent(typeof(MockExcavatorInput))]
[RequireComponent(typeof(ExcavatorDriveTrain))]
[RequireComponent(typeof(ExcavatorController))]
[RequireComponent(typeof(ExcavatorGearBox))]

public class ExcavatorInputManager : MonoBehaviour
{
    private MockExcavatorInput input;
    private ExcavatorDriveTrain driveTrain;
    private ExcavatorController controller;
    private ExcavatorGearBox gearBox;
    
    private void Start()
    {
        input = GetComponent<MockExcavatorInput>();
        driveTrain = GetComponent<ExcavatorDriveTrain>();
        controller = GetComponent<ExcavatorController>();
        gearBox = GetComponent<ExcavatorGearBox>();
        input.EventGearModeChanged += GearModeChanged;

    }

    private void Update()
    {
        if (input.externalInputsEnabled)
        {
            UpdateIgnition();
            UpdateBrakes();
            UpdateDirection();
            UpdateSwing();
            UpdateBoom();
            UpdateStick();
            UpdateBucket();
            UpdateGearWheel();
        }
    }

    private void UpdateIgnition()
    {
        if (input.Ignition && !driveTrain.IsEngineStarted())
        {
            print("iginiton");
            // Both track directions are set to 1 before the engine starts. This happens only on
            // the first ignition with the engine off.
            driveTrain.SetGearDirectionTracks(1, 1);
            driveTrain.StartEngine(true);
            
        }
    }

    private void UpdateBrakes()
    {
        // The brake is fully on (1) only when both track inputs are exactly 0; any nonzero track
        // input releases it.
        if ((input.LeftTrack == 0 && input.RightTrack == 0))
        {
            driveTrain.SetBrake(1);
        }
        else
        {
            driveTrain.SetBrake(0);
        }
    }
    
    private void UpdateDirection()
    {
        // Both track values are passed unchanged, so direction and clutch are decided inside the
        // drive train.
        driveTrain.SetTracksDirectionAndClutch(input.LeftTrack,input.RightTrack);
    }
    
    private void UpdateSwing()
    {
       controller.SetSwing(input.Swing);
    }
    
    private void UpdateBoom()
    {
        controller.SetBoom(input.Boom);
    }

    private void UpdateStick()
    {
       controller.SetStick(input.Stick);
    }
    
    private void UpdateBucket()
    {
        controller.SetBucket(input.Bucket);
    }

    private void UpdateGearWheel()
    {
        gearBox.SetGearWheelValue(input.GearWheel);
    }
    
    private void GearModeChanged()
    {
        // Each event flips the mode: rabbit becomes turtle, and anything else becomes rabbit.
        if (gearBox.IsRabbitModeActive())
        {
            gearBox.ActiveTurtleMode();
        }
        else
        {
            gearBox.ActiveRabbitMode();
        }
    }
    
    private void OnDestroy()
    {
        try
        {
            // If Start never ran, input is null, and the exception is printed rather than thrown.
            input.EventGearModeChanged -= GearModeChanged;
        }
        catch (System.Exception e)
        {
            print("ExacavatorInputManger destroyed " + e);
        }
    }
}
