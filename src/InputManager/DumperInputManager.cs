/*
 * Routes mock dumper input to the drivetrain, brakes, bucket controller and gearbox on the same
 * GameObject. Continuous values are polled every Update while external inputs are enabled. Gear
 * changes and button toggles arrive as events that are subscribed in Start and removed in
 * OnDestroy. Start must run before anything else, since every reference is fetched there.
 */
using Mock;
using UnityEngine;
using VehicleDynamics; 
using VehicleDynamics.AGX;

[RequireComponent(typeof(MockDumperInput))]
[RequireComponent(typeof(DumperDrivetrain))]
[RequireComponent(typeof(DumperController))]
[RequireComponent(typeof(Dumper775GearBox))]
[RequireComponent(typeof(DumperBrakes))]

public class DumperInputManager : MonoBehaviour
{
    private MockDumperInput dumperInput;
    private DumperDrivetrain dumperDrivetrain;
    private DumperBrakes dumperBrakes;
    
    private DumperController dumperController;
    
    private Dumper775GearBox gearBox;

    private void Start()
    {
        dumperInput = GetComponent<MockDumperInput>();
        dumperDrivetrain = GetComponent<DumperDrivetrain>();
        dumperBrakes = GetComponent<DumperBrakes>();
        dumperController = GetComponent<DumperController>();
        gearBox = GetComponent<Dumper775GearBox>();

        // These handlers do not check externalInputsEnabled, so the events act even while polling
        // is off.
        dumperInput.EventLeverGearShift += LeverGearChanged;
        dumperInput.EventDesireGearUp += DesireGearUp;
        dumperInput.EventDesireGearDown += DesireGearDown;
        dumperInput.EventARCButtonDown += ToogleARC;
        dumperInput.EventEngineBrakeButtonDown += ToogleEngineBrake;
        dumperInput.EventFrontBrakesOnButtonDown += ToogleFrontBrakes;
        print("DumperInputManager initialized.");
    }

    private void Update()
    {
        // The null check skips polling if the input component is gone.
        if (dumperInput && dumperInput.externalInputsEnabled)
        {
            UpdateIgnition();
            UpdateThrottle();
            UpdateBrakes();
            UpdateSteer();
            UpdateBucket();
            UpdateParking();
            UpdateManualRetarder();
        }
    }

    // Enciende el motor si sse pulsa el boton de ignicion y no lo estaba. 
    private void UpdateIgnition()
    {
        // Acts only while the engine is off, so holding ignition has no further effect. The clutch
        // is released before the engine starts.
        if (dumperInput.Ignition && !dumperDrivetrain.IsEngineStarted())
        {
            gearBox.ClucthReleased();
            dumperDrivetrain.StartEngine(true);
        }
    }
    
    // Aplica la entrada del acelerador
    private void UpdateThrottle()
    {
        dumperDrivetrain.SetThrottle(dumperInput.Throttle);
    }

    private void UpdateBrakes()
    {
        dumperBrakes.SetServiceBrake(dumperInput.FrontBrake);
    
    }
    
    // Aplica la entrada de dirección 
    private void UpdateSteer()
    {
        // The steering sign is inverted before it is passed on.
        dumperDrivetrain.SetSteering(-dumperInput.Steer);
    }
    
    // Aplica la entrada del freno delantero
    private void UpdateFrontBrake()
    {
        dumperDrivetrain.SetFrontBrakes(dumperInput.FrontBrakeBool);
    }
    
    // Aplica la entrada del cubo de descarga
    private void UpdateBucket()
    {
        dumperController.SetBucketValue(dumperInput.Bucket);
    }

    public void LeverGearChanged(GearboxAutomaticGear gear)
    {
        gearBox.SetAutomaticMode(gear);
    }

    public void DesireGearUp()
    {
       // +1 asks for the next gear up and -1 for the next one down.
       gearBox.ShiftSecuencialGear(1);
    }


    public void DesireGearDown()
    {
       gearBox.ShiftSecuencialGear(-1);

    }

    private void UpdateParking()
    {
        dumperDrivetrain.SetHandBrake(dumperInput.Parking);
    }
    
    private void UpdateManualRetarder()
    {
        dumperBrakes.SetRetarderBrake(dumperInput.ManualRetarder);
    }

    private void ToogleARC()
    {
        // Each toggle flips the current flag once per button press.
        dumperBrakes.AutoRetarderMode = !dumperBrakes.AutoRetarderMode;
    }

    private void ToogleEngineBrake()
    {
        dumperBrakes.EngineBrake = !dumperBrakes.EngineBrake;
    }

    private void ToogleFrontBrakes()
    {
        dumperBrakes.FrontBrakesOn = !dumperBrakes.FrontBrakesOn;
    }

    private void OnDestroy()
    {
        // Unsubscribes every handler. If Start never ran, dumperInput is null, and the exception
        // is printed instead of propagating.
        try
        {
            dumperInput.EventLeverGearShift -= LeverGearChanged;
            dumperInput.EventDesireGearUp -= DesireGearUp;
            dumperInput.EventDesireGearDown -= DesireGearDown;
            dumperInput.EventARCButtonDown -= ToogleARC;
            dumperInput.EventEngineBrakeButtonDown -= ToogleEngineBrake;
            dumperInput.EventFrontBrakesOnButtonDown -= ToogleFrontBrakes;
        }
        catch (System.Exception e)
        {
            print("DumperInputManger destroyed " + e);
        }
    }
    
}
