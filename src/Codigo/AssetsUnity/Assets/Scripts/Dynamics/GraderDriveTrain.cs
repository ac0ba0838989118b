using agx;
using agxDriveTrain;
using agxPowerLine;
using UnityEngine;
using Gear = agxDriveTrain.Gear;

/// <summary>
/// Drive train for the grader on the AGX power line: engine, clutch, gearbox, locked differential,
/// then one side drivetrain per rear wheel hinge. The front hinges are not connected to the power
/// line and are used only for braking.
/// </summary>
public class GraderDriveTrain : DriveTrainController, VehicleDynamics.IClutch
{
    #region INSPECTOR ELEMENTS
    [SerializeField] private AGXUnity.RigidBody _bodyRigidbody = null;

    [SerializeField] private AGXUnity.Constraint _frontLeftHingeGO = null;
    [SerializeField] private AGXUnity.Constraint _frontRightHingeGO = null;
    [SerializeField] private AGXUnity.Constraint _backLeftHinge1GO = null;
    [SerializeField] private AGXUnity.Constraint _backRightHinge1GO = null;
    [SerializeField] private AGXUnity.Constraint _backLeftHinge2GO = null;
    [SerializeField] private AGXUnity.Constraint _backRightHinge2GO = null;

    [SerializeField] private bool handBrake = false;
    [Range(-1, 1)] private float _leftGearValue = 0;
    [Range(-1, 1)] private float _rightGearValue = 0;

    [SerializeField] private bool frontBrake = false;
    [SerializeField, Range(0, 1)] private float brakeValue = 0;
    #endregion

    #region PRIVATE ATTRIBUTES
    //agx objects
    private agx.Hinge _frontLeftHinge   = null;
    private agx.Hinge _frontRightHinge  = null;
    private agx.Hinge _backLeftHinge1    = null;
    private agx.Hinge _backRightHinge1   = null;
    private agx.Hinge _backLeftHinge2    = null;
    private agx.Hinge _backRightHinge2   = null;

    private Gear _leftGear          = null;
    private Gear _rightGear         = null;
    private Gear _backLeftGear1      = null;
    private Gear _backRightGear1     = null;
    private Gear _backLeftGear2      = null;
    private Gear _backRightGear2     = null;
    
    [SerializeField] private float speedValue = 0;

    //Brake variables
    private Hinge _frontLeftBrakeHinge = null;
    private Hinge _frontRightBrakeHinge = null;
    private Hinge _backLeftBrakeHinge1 = null;
    private Hinge _backRightBrakeHinge1 = null;
    private Hinge _backLeftBrakeHinge2 = null;
    private Hinge _backRightBrakeHinge2 = null;

    [SerializeField] private float brakeTemperature = 0;
    [SerializeField] private float time = 0;
    [SerializeField] private float retardedBrakeValue = 0;
    [SerializeField] private float fullBrakeValue = 0;

    private bool _enableEngine = false;

    private VehicleDynamics.XEGearBox gearBox = null;
    private XEThrottle _XETrottle = null;
    private XEBrakes _XEBrakes = null;
    private VehicleDynamics.AGX.GraderController _graderController = null;
    [SerializeField, Range(0.0f, 1.0f)] private float _throttle = 0.0f;
    [SerializeField] private float _middleRpms;
    private bool isReverseMovementBlocked;
    #endregion

    public  float NormalizedThrotle { get => _throttle; set => _throttle = value; }
    public float NormalizedClutch { get; set; }

    #region INIT
    /// <summary>Create a shaft and a gear.
    /// Connect the gear to the differential and, through a second shaft, to the actuator.</summary>
    /// <param name="differential">Differential feeding this side.</param>
    /// <param name="actuator">Actuator of the wheel hinge.</param>
    /// <returns>The gear and a hinge on the body of the output shaft.</returns>
    private (Gear, Hinge) createSideDrivetrain(Differential differential, RotationalActuator actuator)
    {
        agxDriveTrain.Shaft shaft = new agxDriveTrain.Shaft();
        Gear gear = new Gear();
        // A ratio of 1 passes speed and torque to the wheel unchanged. The gear is kept per side
        // so it can be referenced on its own.
        gear.setGearRatio(1.0);

        ///Establece la conexión entre el diferencial y el resto de dinámica del vehiculo
        differential.connect(shaft);
        shaft.connect(gear);
        agxDriveTrain.Shaft axisShaft = new agxDriveTrain.Shaft();
        gear.connect(axisShaft);
        axisShaft.connect(actuator);
        ///Con los datos de la conexión entre el diferencial y el engranaje se establece una dirección 
        ///con la que se establecerá la conexión entre el propio engranaje y las hinges de la traccion trasera.
        Frame frame = new Frame();
        // The hinge is built on the body that carries the output shaft's rotation. Its frame turns
        // Z onto the shaft's world direction so that the hinge axis follows the shaft.
        agx.RigidBody body = axisShaft.getRotationalDimension().getOrReserveBody();
        frame.setLocalRotate(new Quat(Vec3.Z_AXIS(), axisShaft.getRotationalDimension().getWorldDirection()));
        agx.Hinge hinge = new agx.Hinge(body, frame);
        // The hinge only takes effect once it is added to the simulation.
        GetSimulation().add(hinge);
        return (gear, hinge);
    }

    /// <summary>Create the shafts that connect the differential to the actuator
    /// and a hinge on the body of the output shaft.</summary>
    /// <param name="differential">Differential feeding this side.</param>
    /// <param name="actuator">Actuator of the wheel hinge.</param>
    /// <returns>The created hinge.</returns>
    private agx.Hinge createBackBrake(Differential differential, RotationalActuator actuator)
    {
        agxDriveTrain.Shaft shaft = new agxDriveTrain.Shaft();

        differential.connect(shaft);
        shaft.connect(actuator);

        agxDriveTrain.Shaft axisShaft = new agxDriveTrain.Shaft();
        axisShaft.connect(actuator);

        Frame frame = new Frame();
        agx.RigidBody body = axisShaft.getRotationalDimension().getOrReserveBody();
        frame.setLocalRotate(new Quat(Vec3.Z_AXIS(), axisShaft.getRotationalDimension().getWorldDirection()));
        agx.Hinge hinge = new agx.Hinge(body, frame);
        GetSimulation().add(hinge);
        return hinge;
    }

    protected override bool Initialize()
    {
        base.Initialize();

        gearBox = GetComponent<VehicleDynamics.XEGearBox>();
        // A missing component is only logged here, but the connections below dereference
        // gearBox.clutch and gearBox.gear. An XEGearBox on the same object is therefore required.
        if (gearBox) gearBox.Initialize();
        else print("GraderDriveTrain: Gearbox not found.");
        _XETrottle = GetComponent<XEThrottle>();
        if (_XETrottle) _XETrottle.Initialize(0f, 0f, false);
        else print("GraderDriveTrain: XEThrottle not found.");
        _XEBrakes = GetComponent<XEBrakes>();
        if (!_XEBrakes) print("GraderDriveTrain: XEBrakes not found.");
        _graderController = GetComponent<VehicleDynamics.AGX.GraderController>();
        if (!_graderController) print("GraderDriveTrain: GraderController not found.");

        //Asignacion de las hinge en las variables
        _frontLeftHinge = _frontLeftHingeGO.GetInitialized<AGXUnity.Constraint>().Native.asHinge();
        _frontRightHinge = _frontRightHingeGO.GetInitialized<AGXUnity.Constraint>().Native.asHinge();
        _backLeftHinge1 = _backLeftHinge1GO.GetInitialized<AGXUnity.Constraint>().Native.asHinge();
        _backRightHinge1 = _backRightHinge1GO.GetInitialized<AGXUnity.Constraint>().Native.asHinge();
        _backLeftHinge2 = _backLeftHinge2GO.GetInitialized<AGXUnity.Constraint>().Native.asHinge();
        _backRightHinge2 = _backRightHinge2GO.GetInitialized<AGXUnity.Constraint>().Native.asHinge();
        //Desactiva las hinge de controladores de AGX
        //El simulador da conflicto si estan activas los controladores de agx y los script.
        _frontLeftHingeGO.GetComponent<AGXUnity.TargetSpeedController>().Enable = false;
        _frontRightHingeGO.GetComponent<AGXUnity.TargetSpeedController>().Enable = false;
        _backLeftHinge1GO.GetComponent<AGXUnity.TargetSpeedController>().Enable = false;
        _backRightHinge1GO.GetComponent<AGXUnity.TargetSpeedController>().Enable = false;
        _backLeftHinge2GO.GetComponent<AGXUnity.TargetSpeedController>().Enable = false;
        _backRightHinge2GO.GetComponent<AGXUnity.TargetSpeedController>().Enable = false;
        //Creacion de la linea de energia del vehiculo.
        //A medida que conectamos componentes se forma una cadena de potencia que no es físicamente real en un vehiculo.
        _powerLine = new PowerLine();
        GetSimulation().add(_powerLine);

        _combustionEngine = new CombustionEngine(_engineParameters);
        // The engine is added with zero throttle and disabled, so it gives no torque until it is
        // enabled.
        _combustionEngine.setThrottle(0);
        _powerLine.add(_combustionEngine);
        _combustionEngine.setEnable(false);

        //Creación de las conexiones del sistema de dimensions a través de las hinge.
        agxDriveTrain.Shaft shaft1 = new agxDriveTrain.Shaft();
        agxDriveTrain.Shaft shaft2 = new agxDriveTrain.Shaft();
        agxDriveTrain.Shaft shaft3 = new agxDriveTrain.Shaft();
        agxDriveTrain.Differential differential = new agxDriveTrain.Differential();
        // The locked differential makes all connected outputs turn at the same speed, so the four
        // rear wheels are driven equally.
        differential.setLock(true);
        
        // Power flows engine → shaft1 → clutch → shaft2 → gear → shaft3 → differential. Units are
        // always joined through a shaft.
        _combustionEngine.connect(shaft1);
        shaft1.connect(gearBox.clutch);
        gearBox.clutch.connect(shaft2);
        shaft2.connect(gearBox.gear);
        gearBox.gear.connect(shaft3);
        shaft3.connect(differential);

        //Creación de los distintos componentes bases de los ejes traseros.
        agxPowerLine.RotationalActuator aBackLeft1 = new agxPowerLine.RotationalActuator(_backLeftHinge1);
        agxPowerLine.RotationalActuator aBackRight1 = new agxPowerLine.RotationalActuator(_backRightHinge1);
        agxPowerLine.RotationalActuator aBackLeft2 = new agxPowerLine.RotationalActuator(_backLeftHinge2);
        agxPowerLine.RotationalActuator aBackRight2 = new agxPowerLine.RotationalActuator(_backRightHinge2);
       

        // This must run before ApplyRearTraction, which receives these brake hinge fields as
        // arguments. The brake hinges are the wheel hinges themselves.
        InitalizeBrakes();
        //Funciones de aplicación de tracción del grader.
        ApplyRearTraction(differential, aBackRight1, aBackLeft1, ref _backRightGear1, _backRightBrakeHinge1, ref _backLeftGear1, _backLeftBrakeHinge1);
        ApplyRearTraction(differential, aBackRight2, aBackLeft2, ref _backRightGear2, _backRightBrakeHinge2, ref _backLeftGear2, _backLeftBrakeHinge2);

        CalculateMass();

        return true;
    }

    private void InitalizeBrakes()
    {
        _frontLeftBrakeHinge = _frontLeftHinge;
        _frontRightBrakeHinge = _frontRightHinge;
        _backLeftBrakeHinge1 = _backLeftHinge1;
        _backRightBrakeHinge1 = _backRightHinge1;
        _backLeftBrakeHinge2 = _backLeftHinge2;
        _backRightBrakeHinge2 = _backRightHinge2;
    }

    private void ApplyRearTraction(Differential differential, RotationalActuator rightActuator, RotationalActuator leftActuator, ref Gear rightGear, Hinge rightHinge, ref Gear leftGear, Hinge leftHinge)
    {
        (rightGear, rightHinge) = createSideDrivetrain(differential, rightActuator);
        (leftGear, leftHinge) = createSideDrivetrain(differential, leftActuator);
    }

    private void ApplyFrontTraction(Differential differential, RotationalActuator rightActuator, RotationalActuator leftActuator)
    {
        (_rightGear, _frontRightBrakeHinge) = createSideDrivetrain(differential, rightActuator);
        (_leftGear, _frontLeftBrakeHinge) = createSideDrivetrain(differential, leftActuator);
    }

    #endregion
    public override void SetClutch(float clutch)
    {
        // The clutch engages only when the input is exactly 0. Any other value, even 0.01,
        // disengages it fully.
        gearBox.clutch.setEngage(clutch == 0);
    }

  
    protected override void Update()
    {
        base.Update();

        if (IsWorking())
        {
            ///Se obtiene el valor indicado por el TrottleBaseController
            SetThrottle(_XETrottle.NormalizedThrottle);
            // This is recomputed only while IsWorking() is true. Otherwise the last value is kept,
            // and SetBrake keeps the rear wheels locked while it is true.
            isReverseMovementBlocked = ((int)gearBox.leverGear == 0 && _graderController.IsBladeInFullContact());
        }
        speedValue = GetCurrentSpeed();
        // Brakes and clutch are applied every frame, whether or not the machine is working. This
        // needs XEBrakes on the same object.
        SetBrake(_XEBrakes.NormalizedBrake);
        SetHandBrake(_XEBrakes.ParkingBrake);
        SetClutch(NormalizedClutch);
    }

    private void KeyboardInputs()
    {
        /// Enciendo el motor
        if (Input.GetKeyDown(KeyCode.A))
        {
            _enableEngine = !_enableEngine;
            StartEngine(_enableEngine);
        }
        if(Input.GetKeyDown(KeyCode.B))
        {
            frontBrake = !frontBrake;
        }
    }

    #region GET FUNCTIONS
    /// <summary>Cantidad de velocidad que lleva el vehiculo en km/h</summary>
    public override float GetCurrentSpeed()
    {
        //Velocidad del vehiculo en km/h
        return Mathf.Round(_bodyRigidbody.LinearVelocity.magnitude * 3.6f * 10) / 10;

    }
    /// <summary>Indica con un booleano sí el vehículo es movil hacia delante o no.</summary>
    public override bool IsGoingForward()
    {
        // Returns true when the velocity has a negative component along transform.forward. A body
        // at rest returns false.
        return Vector3.Dot(_bodyRigidbody.LinearVelocity, _bodyRigidbody.transform.forward) < 0;
    }
    #endregion

    #region SET FUNCTIONS
    /// <summary>Controla la potencia máxima que va a entregar el vehiculo.</summary>
    /// <param name="throttle">Cantidad de potencia que se desea tener en el vehiculo.</param>
    public override void SetThrottle(float throttle)
    {
        _combustionEngine.setThrottle(throttle);
    }
    /// <summary>
    /// Metodo que lleva a cabo el valor de rpm que tendra en todo momento la maquina
    /// </summary>
    protected override void CalculateCustomRPM()
    {
        // With the engine off the target is 0; otherwise the throttle in [0, 1] is mapped onto
        // [_minRPM, _maxRPM].
        desiredRPM = IsEngineStarted() ? MathUtils.Scale(_XETrottle.NormalizedThrottle, 0, 1, _minRPM, _maxRPM): 0;
        // Eases toward the target; a larger rpmAnimModifier gives a slower change. Mathf.Lerp
        // clamps t to 1, so a frame longer than rpmAnimModifier jumps straight to the target.
        customRPM = Mathf.Lerp(customRPM, desiredRPM, Time.deltaTime / rpmAnimModifier);
    }
    /// <summary>Indica el porcentaje de frenada en el vehiculo.</summary>
    /// <param name="value">Cantidad de freno que queremos aplicar.</param>
    public override void SetBrake(float value)
    {
        float maxBrakeForce;
        // With the hand brake on or reverse blocked, the rear motors are held at zero speed with a
        // fixed ±500000 force limit and the method returns early. The pedal value is ignored, and
        // brakeValue and the front brakes keep their previous state.
        if(handBrake || isReverseMovementBlocked)
        {
            maxBrakeForce = 500000.0f;
            _backLeftBrakeHinge1.getMotor1D().setEnable(true);
            _backLeftBrakeHinge1.getMotor1D().setSpeed(0);
            _backLeftBrakeHinge1.getMotor1D().setForceRange(new RangeReal(-maxBrakeForce, maxBrakeForce));
            _backRightBrakeHinge1.getMotor1D().setEnable(true);
            _backRightBrakeHinge1.getMotor1D().setSpeed(0);
            _backRightBrakeHinge1.getMotor1D().setForceRange(new RangeReal(-maxBrakeForce, maxBrakeForce));
            _backLeftBrakeHinge2.getMotor1D().setEnable(true);
            _backLeftBrakeHinge2.getMotor1D().setSpeed(0);
            _backLeftBrakeHinge2.getMotor1D().setForceRange(new RangeReal(-maxBrakeForce, maxBrakeForce));
            _backRightBrakeHinge2.getMotor1D().setEnable(true);
            _backRightBrakeHinge2.getMotor1D().setSpeed(0);
            _backRightBrakeHinge2.getMotor1D().setForceRange(new RangeReal(-maxBrakeForce, maxBrakeForce));
            return;
        }

        // A negative engine RPM forces a full brake whatever the pedal value is.
        if (GetRPMCombustionEngineAGX() < 0) value = 1.0f;
        // The force limit is linear in the pedal. For example, 0.4 gives ±100000, and 0 gives a
        // zero range with the rear motors disabled.
        maxBrakeForce = value * 250000.0f * 1f;
        brakeValue = value;
        _backLeftBrakeHinge1.getMotor1D().setEnable(value > 0);
        // A motor with target speed 0 acts as a brake: it holds the hinge still up to the force
        // range limit.
        _backLeftBrakeHinge1.getMotor1D().setSpeed(0);
        _backLeftBrakeHinge1.getMotor1D().setForceRange(new RangeReal(-maxBrakeForce, maxBrakeForce));
        _backRightBrakeHinge1.getMotor1D().setEnable(value > 0);
        _backRightBrakeHinge1.getMotor1D().setSpeed(0);
        _backRightBrakeHinge1.getMotor1D().setForceRange(new RangeReal(-maxBrakeForce, maxBrakeForce));
        _backLeftBrakeHinge2.getMotor1D().setEnable(value > 0);
        _backLeftBrakeHinge2.getMotor1D().setSpeed(0);
        _backLeftBrakeHinge2.getMotor1D().setForceRange(new RangeReal(-maxBrakeForce, maxBrakeForce));
        _backRightBrakeHinge2.getMotor1D().setEnable(value > 0);
        _backRightBrakeHinge2.getMotor1D().setSpeed(0);
        _backRightBrakeHinge2.getMotor1D().setForceRange(new RangeReal(-maxBrakeForce, maxBrakeForce));
        _frontLeftBrakeHinge.getMotor1D().setEnable(frontBrake == (value > 0));
        _frontLeftBrakeHinge.getMotor1D().setSpeed(0);
        _frontLeftBrakeHinge.getMotor1D().setForceRange(new RangeReal(-maxBrakeForce, maxBrakeForce));
        _frontRightBrakeHinge.getMotor1D().setEnable(frontBrake == (value > 0));
        _frontRightBrakeHinge.getMotor1D().setSpeed(0);
        _frontRightBrakeHinge.getMotor1D().setForceRange(new RangeReal(-maxBrakeForce, maxBrakeForce));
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
    #endregion
}
