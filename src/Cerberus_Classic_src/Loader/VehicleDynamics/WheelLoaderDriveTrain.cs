/*
 * Builds and runs an AGX power-line drivetrain for a wheel loader. The engine feeds the clutch and
 * gear taken from an XEGearBox, then a locked rear differential and an open front differential.
 * Each differential drives two wheel hinges through a per-side shaft, gear and brake hinge.
 * Initialize wires this once. Update then reads throttle and brake values from sibling XEThrottle
 * and XEBrakes components, applies them, and cuts the side gear ratios on steep grades when there
 * is no throttle. Brakes are motors on the per-side hinges with zero target speed and a force
 * range proportional to the brake input.
 */
using UnityEngine;
using agx;
using AGXUnity;
using agxPowerLine;
using agxDriveTrain;
using VehicleDynamics;
using VehicleDynamics.AGX;

/// <summary>
/// AGX DriveTrain Logic for Wheel Loader Machine
/// </summary>
public class WheelLoaderDriveTrain : DriveTrainController
{

    /// <summary>
    /// Chassis body whose linear velocity supplies the speed and direction readings.
    /// </summary>
    [SerializeField] private AGXUnity.RigidBody _bodyRigidbody;
    [SerializeField] private AGXUnity.Constraint _frontLeftHingeGO, _frontRightHingeGO, _backLeftHingeGO, _backRightHingeGO;
    public AGXUnity.ContactMaterial tireGroundContactMaterial;
    private Hinge _frontLeftHinge, _frontRightHinge, _backLeftHinge, _backRightHinge;
    private Gear _leftGear, _rightGear, _backLeftGear, _backRightGear;
    [Range(-1.0f, 1.0f)] private float _leftGearValue;
    [Range(-1.0f, 1.0f)] private float _rightGearValue;

    //Debug
    [SerializeField] private float speedValue;

    //Hand Brakes
    [SerializeField] bool handBrake = false;

    // Brake
    [SerializeField] bool frontBrake = false;
    [SerializeField, Range(0.0f, 1.0f)] float brakeValue;
    /// <summary>
    /// These start as the wheel hinges in InitalizeBrakes and are then replaced by the hinges
    /// created in createSideDrivetrain.
    /// </summary>
    private Hinge _frontLeftBrakeHinge, _frontRightBrakeHinge, _backLeftBrakeHinge, _backRightBrakeHinge;
    [SerializeField] private float brakeTemperature = 0;
    [SerializeField] private float time = 0;
    [SerializeField] private float retardedBrakeValue = 0f;
    [SerializeField] private float fullBrakeValue = 0f;

    //Engine
    bool _enableEngine = false;

    //Controllers
    private XEGearBox gearBox;
    private XEThrottle _XETrottle;
    private XEBrakes _XEBrakes;

    //Controller References
    private WheelLoaderXEController _wheelLoaderController;
    [SerializeField] float bucketValueBlockForwardThresshold;
    [SerializeField] float loadPercenToBlockForwardThreeshold;
    [SerializeField] bool stoppedDiggingandMoving;

    //Inclinometer
    [SerializeField] InclinometerAGX _inclinometerAGX;

    /// <summary>
    /// The chain runs from the differential output to shaft0, then a gear with ratio 1, then
    /// shaft1, then the wheel actuator. The returned gear lets CheckAngle change the ratio later,
    /// and the returned hinge is the one SetBrake drives.
    /// </summary>
    private (Gear, Hinge) createSideDrivetrain(Differential differential, RotationalActuator actuator)
    {
        // Create a simple shaft which connects to the output of the differential.
        Shaft shaft0 = new Shaft();
        // Connect the shaft.
        differential.connect(shaft0);

        // Create a gear which connects to the shaft created above.
        Gear driveGear = new Gear();
        driveGear.setGearRatio(1.0f);
        // Connect the shaft with the gear.
        shaft0.connect(driveGear);

        // Create a second shaft segment and connect it to the gear.
        Shaft shaft1 = new Shaft();
        driveGear.connect(shaft1);

        // Connect the second shaft with the actuator.
        shaft1.connect(actuator);
        // The hinge is built on the body reserved for shaft1's rotational dimension. Its frame's Z
        // axis is rotated onto the shaft's world direction, so the hinge turns about the shaft
        // axis.
        agx.Frame actuatorFrame = new agx.Frame();
        agx.RigidBody body1 = shaft1.getRotationalDimension().getOrReserveBody();
        actuatorFrame.setLocalRotate(new Quat(Vec3.Z_AXIS(), shaft1.getRotationalDimension().getWorldDirection()));
        Hinge shaft1Hinge = new Hinge(body1, actuatorFrame);
        // Add the constraint to the simulation.
        GetSimulation().add(shaft1Hinge);

        return (driveGear, shaft1Hinge);

    }

    /// <summary>
    /// Variant without a gear: the differential output shaft and a second shaft both connect to the
    /// actuator, and a hinge is built on the second shaft as in createSideDrivetrain.
    /// </summary>
    private Hinge createBackBrake(Differential differential, RotationalActuator actuator)
    {
        // Create a simple shaft which connects to the output of the differential.
        Shaft shaft0 = new Shaft();
        // Connect the shaft.
        differential.connect(shaft0);
        shaft0.connect(actuator);

        // Create a second shaft segment and connect it to the actuator.
        Shaft shaft1 = new Shaft();
        shaft1.connect(actuator);


        agx.Frame actuatorFrame = new agx.Frame();
        agx.RigidBody body1 = shaft1.getRotationalDimension().getOrReserveBody();
        actuatorFrame.setLocalRotate(new Quat(Vec3.Z_AXIS(), shaft1.getRotationalDimension().getWorldDirection()));
        Hinge shaft1Hinge = new Hinge(body1, actuatorFrame);
        // Add the constraint to the simulation.
        GetSimulation().add(shaft1Hinge);

        return shaft1Hinge;
    }

    protected override bool Initialize()
    {

        base.Initialize();

        //XE Gearbox
        gearBox = GetComponent<XEGearBox>();

        //Gearbox Initialize
        if (gearBox)
            gearBox.Initialize();
        else
            print("WheelLoaderDriveTrain: Gearbox not found.");

        //XE Throttle
        _XETrottle = GetComponent<XEThrottle>();

        //XETorttle Initialize
        if (_XETrottle)
            _XETrottle.Initialize(0f, 0f, false);
        else
            print("WheelLoaderDriveTrain: XEThrottle not found.");

        //XE Brake
        _XEBrakes = GetComponent<XEBrakes>();

        //XE Brake Initialize
        if (!_XEBrakes)
            print("WheelLoaderDriveTrain: XEBrakes not found.");

        //Controller
        _wheelLoaderController = GetComponent<WheelLoaderXEController>();

        //Controller Initialize
        if (!_wheelLoaderController)
            print("WheelLoaderDriveTrain: WheelLoaderController not found.");

        //Inclinometer
        _inclinometerAGX = GetComponent<InclinometerAGX>();

        //Inclimenter Initialize
        if (!_inclinometerAGX)
            print("InclinometerAGX: InclinometerAGX not found.");

        // Get native constranints
        _frontLeftHinge = _frontLeftHingeGO.GetInitialized<AGXUnity.Constraint>().Native.asHinge();
        _frontRightHinge = _frontRightHingeGO.GetInitialized<AGXUnity.Constraint>().Native.asHinge();
        _backLeftHinge = _backLeftHingeGO.GetInitialized<AGXUnity.Constraint>().Native.asHinge();
        _backRightHinge = _backRightHingeGO.GetInitialized<AGXUnity.Constraint>().Native.asHinge();

        //Disable target speed controller
        _frontLeftHingeGO.GetComponent<TargetSpeedController>().Enable = false;
        // Wheel speed controllers stay off so that only the power line drives the wheel hinges.
        _frontRightHingeGO.GetComponent<TargetSpeedController>().Enable = false;
        _backLeftHingeGO.GetComponent<TargetSpeedController>().Enable = false;
        _backRightHingeGO.GetComponent<TargetSpeedController>().Enable = false;

        // Crate power line
        _powerLine = new PowerLine();
        GetSimulation().add(_powerLine);

        // Engine model
        _combustionEngine = new CombustionEngine(_engineParameters);
        // The engine starts idle with zero throttle and disabled; KeyboardInputs toggles it
        // through StartEngine.
        _combustionEngine.setThrottle(0);
        _powerLine.add(_combustionEngine);

        //Engine
        _combustionEngine.setEnable(false);

        //General Shaft Construction
        var Gearbox0 = new Shaft();
        var Gearbox1 = new Shaft();
        var Gearbox2 = new Shaft();

        //Diferentials Creation
        var rearDifferential = new Differential();
        // The rear differential is locked so both rear wheels turn together; the front one is open
        // and lets left and right speeds differ.
        rearDifferential.setLock(true);
        var frontDifferential = new Differential();
        frontDifferential.setLock(false);

        // Adding the to powerLine
        _combustionEngine.connect(Gearbox0);
        // Torque path: engine, Gearbox0, clutch, Gearbox1, gear, Gearbox2, which feeds both
        // differentials.
        Gearbox0.connect(gearBox.clutch);
        gearBox.clutch.connect(Gearbox1);
        Gearbox1.connect(gearBox.gear);
        gearBox.gear.connect(Gearbox2);
        Gearbox2.connect(rearDifferential);
        Gearbox2.connect(frontDifferential);

        var rightActuator = new RotationalActuator(_frontRightHinge);
        var leftActuator = new RotationalActuator(_frontLeftHinge);
        // The rear names are crossed, but ApplyRearTraction takes (right, left) and is called with
        // (leftRear, rightRear). As a result _backRightHinge ends up on the back-right side and
        // _backLeftHinge on the back-left.
        var rightRearActuator = new RotationalActuator(_backLeftHinge);
        var leftRearActuator = new RotationalActuator(_backRightHinge);

        // Must run before the traction calls, because those overwrite the brake hinge fields with
        // the drivetrain hinges.
        InitalizeBrakes();
        ApplyRearTraction(rearDifferential, leftRearActuator, rightRearActuator);
        ApplyFrontTraction(frontDifferential, rightActuator, leftActuator);
        CalculateMass();

        return true;

    }

    private void InitalizeBrakes()
    {
      _frontLeftBrakeHinge = _frontLeftHinge;
      _frontRightBrakeHinge = _frontRightHinge;
      _backLeftBrakeHinge = _backLeftHinge;
      _backRightBrakeHinge = _backRightHinge;
    }

    private void ApplyRearTraction(Differential differential, RotationalActuator rightActuator, RotationalActuator leftActuator)
    {
        //Apply traction to rear wheels
        var backRight = createSideDrivetrain(differential, rightActuator);
        _backRightGear = backRight.Item1;
        _backRightBrakeHinge = backRight.Item2;

        var backLeft = createSideDrivetrain(differential, leftActuator);
        _backLeftGear = backLeft.Item1;
        _backLeftBrakeHinge = backLeft.Item2;
    }

    private void ApplyFrontTraction(Differential differential, RotationalActuator rightActuator, RotationalActuator leftActuator)
    {
        //Apply traction to front wheels
        var frontRight = createSideDrivetrain(differential, rightActuator);
        _rightGear = frontRight.Item1;
        _frontRightBrakeHinge = frontRight.Item2;

        var frontLeft = createSideDrivetrain(differential, leftActuator);
        _leftGear = frontLeft.Item1;
        _frontLeftBrakeHinge = frontLeft.Item2;

    }


    protected override void Update()
    {
        base.Update();

        //Debug
        if(!allowExternalInput)
        {
              // Debug path: the A key toggles the engine and the B key toggles front braking.
              KeyboardInputs();
              // Later in the same frame, SetBrake runs again with the XEBrakes value, which
              // replaces this call's motor settings.
              SetBrake(brakeValue);
        }

        SetThrottle(_XETrottle.NormalizedThrottle);
        speedValue = GetCurrentSpeed();
        SetBrake(_XEBrakes.NormalizedBrake);
        // The parking-brake flag is only stored here; it takes effect in the next SetBrake call,
        // on the following frame.
        SetHandBrake(_XEBrakes.ParkingBrake);

        //Angle
        CheckAngle();
    }

    private void CheckAngle()
    {
        // Checked every frame. With grade above 10, a gear engaged and no throttle, all four side
        // gears drop to ratio 0.001. As soon as any of these conditions fails, they return to 1.
        if (IsEngineStarted() && _inclinometerAGX.Grade > 10 && gearBox.leverGear != XEGearBox.LeverGears.N && _XETrottle.NormalizedThrottle <= 0.0f)
        {
            _rightGear.setGearRatio(0.001f);
            _leftGear.setGearRatio(0.001f);
            _backRightGear.setGearRatio(0.001f);
            _backLeftGear.setGearRatio(0.001f);
        }
        else
        {
            _rightGear.setGearRatio(1.0f);
            _leftGear.setGearRatio(1.0f);
            _backRightGear.setGearRatio(1.0f);
            _backLeftGear.setGearRatio(1.0f);
        }

    }

    private void KeyboardInputs()
    {
      if (Input.GetKeyDown(KeyCode.A))
        {
            _enableEngine = !_enableEngine;
            StartEngine(_enableEngine);
        }

      if (Input.GetKeyDown(KeyCode.B))
        {
          frontBrake = !frontBrake;
        }

    }

    public override float GetCurrentSpeed()
    {
      // m/s times 3.6 gives km/h, rounded to one decimal: 2.53 m/s becomes 9.108, then 91.08, then
      // 91, then 9.1.
      return Mathf.Round(_bodyRigidbody.LinearVelocity.magnitude * 3.6f * 10.0f) / 10.0f;
    }

    public override bool IsGoingForward()
    {
      // True when the body's velocity has a component against its transform's forward axis.
      return Vector3.Dot(_bodyRigidbody.LinearVelocity, _bodyRigidbody.transform.forward) < 0;
    }

    public override void SetThrottle(float throttle)
    {
        _combustionEngine.setThrottle(throttle);
    }

    public override void SetBrake(float value)
    {
        if(handBrake == false)
        {
          // A negative engine RPM forces full braking.
          if (GetRPMCombustionEngineAGX() < 0)
              value = 1;

          // The force limit scales linearly: a value of 0.4 gives a range of ±100000.
          float brakeMaxPower = value * 250000 * 1.0f;//250000

          brakeValue = value;
          //Back Left Hinge
          _backLeftBrakeHinge.getMotor1D().setEnable(value > 0.0f);
          // With motor speed 0 the hinge resists rotation up to the force range, which is how
          // braking is modelled.
          _backLeftBrakeHinge.getMotor1D().setSpeed(0);
          _backLeftBrakeHinge.getMotor1D().setForceRange(new agx.RangeReal(-brakeMaxPower, brakeMaxPower));

          //Back Right Hinge
          _backRightBrakeHinge.getMotor1D().setEnable(value > 0.0f);
          _backRightBrakeHinge.getMotor1D().setSpeed(0);
          _backRightBrakeHinge.getMotor1D().setForceRange(new agx.RangeReal(-brakeMaxPower, brakeMaxPower));

          //Front Left Hinge
          _frontLeftBrakeHinge.getMotor1D().setEnable(frontBrake == (value > 0.0f));
          // The front motors were enabled when frontBrake equals (value > 0). Three cases:
          // frontBrake true with 0.5 enables them; false with 0.5 disables them; false with 0
          // enables them with a zero force range, so they exert no force.
          _frontLeftBrakeHinge.getMotor1D().setSpeed(0);
          _frontLeftBrakeHinge.getMotor1D().setForceRange(new agx.RangeReal(-brakeMaxPower, brakeMaxPower));

          //Front Right Hinge
          _frontRightBrakeHinge.getMotor1D().setEnable(frontBrake == (value > 0.0f));
          _frontRightBrakeHinge.getMotor1D().setSpeed(0);
          _frontRightBrakeHinge.getMotor1D().setForceRange(new agx.RangeReal(-brakeMaxPower, brakeMaxPower));
        }
        else
        {
          // Parking brake: a fixed ±500000 on the rear hinges only. The front motors and
          // brakeValue keep whatever the last service-brake call left.
          float brakeMaxPower = 1000000 * 0.5f;//500000

          //Back Left Hinge
          _backLeftBrakeHinge.getMotor1D().setEnable(true);
          _backLeftBrakeHinge.getMotor1D().setSpeed(0);
          _backLeftBrakeHinge.getMotor1D().setForceRange(new agx.RangeReal(-brakeMaxPower, brakeMaxPower));

          //Back Right Hinge
          _backRightBrakeHinge.getMotor1D().setEnable(true);
          _backRightBrakeHinge.getMotor1D().setSpeed(0);
          _backRightBrakeHinge.getMotor1D().setForceRange(new agx.RangeReal(-brakeMaxPower, brakeMaxPower));
      }


    }

    public void SetFrontBrakes(bool enabler)
    {
      frontBrake = enabler;
    }

    public void SetHandBrake(bool enabler)
    {
      handBrake = enabler;
    }

    public override void SetClutch(bool enabler)
    {

    }

}
