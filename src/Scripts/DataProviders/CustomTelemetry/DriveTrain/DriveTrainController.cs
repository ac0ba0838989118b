/*
 * Wraps an AGX combustion engine for a vehicle. At initialization it loads the engine parameters.
 * Each frame it reads the engine's RPM, adds up fuel use, starts or stops the engine from two
 * ignition flags and eases a display RPM toward a throttle-based target. The engine object is not
 * created here, so a subclass must build _combustionEngine in its Initialize before Update or
 * IsEngineStarted run. Ignition key events from the injected controller only set IgnitionEnabled
 * and IgnitionCmd; the actual start or stop happens on the next Update.
 */
using System;
using UnityEngine;

using AGXUnity;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;


using Shaft = agxDriveTrain.Shaft;
using Vec3 = agx.Vec3;
using Vec3i = agx.Vec3i;
using Gear = agxDriveTrain.Gear;
using Hinge = agx.Hinge;
using CombustionEngine = agxDriveTrain.CombustionEngine;
using Differential = agxDriveTrain.Differential;
using PowerLine = agxPowerLine.PowerLine;
using Frame = agx.Frame;
using Quat = agx.Quat;
using LockController = AGXUnity.LockController;
using Constraint = AGXUnity.Constraint;
using ElementaryConstraint = AGXUnity.ElementaryConstraint;
using RigidBody = AGXUnity.RigidBody;
using Component = agxPowerLine.Component;
using Unit = agxPowerLine.Unit;
using RotationalUnit = agxPowerLine.RotationalUnit;
using RotationalActuator = agxPowerLine.RotationalActuator;
using RotationalDimension = agxPowerLine.RotationalDimension;
using TranslationalDimension = agxPowerLine.TranslationalDimension;
using Connector = agxPowerLine.Connector;
using PhysicalDimension = agxPowerLine.PhysicalDimension;

using Constraint1DOF = agx.Constraint1DOF;
using RangeReal = agx.RangeReal;
using LockJoint = agx.LockJoint;
using agxCollide;
using ConstraintType = AGXUnity.ConstraintType;


public class DriveTrainController : AlgoryxBaseVehicleComponent, IEngineExtended
{
    /// <summary>
    /// When true, the dumper subclass skips its own keyboard, brake, retarder and side-gear
    /// handling in Update, leaving callers to drive those inputs.
    /// </summary>
    [SerializeField]
    protected bool allowExternalInput = false;
    
    protected CombustionEngine _combustionEngine;

    protected PowerLine _powerLine;

    [SerializeField] protected CombustionParametersScriptableObject _parameters = null;
    [SerializeField] protected float _rpm = 0.0f;
    /// <summary>
    /// Running sum of fuel consumed, increased every Update; nothing here resets it.
    /// </summary>
    [SerializeField] protected double _totalFuel = 0.0f;

    /// <summary>
    /// CalculateMass adds onto this value rather than replacing it, so each call adds the whole
    /// vehicle mass again.
    /// </summary>
    [SerializeField] protected float _mass = 0.0f;

    [SerializeField] 
    public bool IgnitionCmd = false;
    [SerializeField]
    protected float maxSpeed;
    [SerializeField] 
    protected float minHydraulicOilTemp;
    /// <summary>
    /// Smoothed RPM as a fraction of _maxRPM, e.g. 1500 / 2000 = 0.75; it goes above 1 when GetRPM
    /// exceeds _maxRPM.
    /// </summary>
    private float normalizedRPM => GetRPM() / _maxRPM;
    
    public agxDriveTrain.CombustionEngineParameters _engineParameters;
    
    [SerializeField]
    protected float _maxRPM;

    [SerializeField] protected float _minRPM;
    /// <summary>
    /// Output range for GetRPMmod: a clamped RPM at _minRPM maps to minRPMmod and one at _maxRPM
    /// maps to maxRPMmod.
    /// </summary>
    [SerializeField] protected float minRPMmod = 1f;
    [SerializeField] protected float maxRPMmod = 2f;

    /// <summary>
    /// Easing time for customRPM: each frame it moves Time.deltaTime / rpmAnimModifier of the
    /// remaining gap, e.g. 0.02 / 0.5 = 4%. Mathf.Lerp clamps that fraction at 1, so zero, or a
    /// value shorter than one frame, snaps straight to the target.
    /// </summary>
    [SerializeField]
    protected float rpmAnimModifier;
    protected float customRPM;
    protected float desiredRPM;

    
    [SerializeField]
    protected float engineTemp = 90f;
    
    [SerializeField]
    protected float minEngineTemp = 20f;
    
    [SerializeField]
    protected float maxEngineTemp = 150f;

    [SerializeField]
    protected float hydraulicOilTemp = 72;
    
    [SerializeField]
    protected float maxHydraulicOilTemp = 150f;
    
    [SerializeField]
    protected float defLiquidLvl = 0.5f;

    [SerializeField]
    protected float transmissionOilTemp = 90;
    
    [SerializeField]
    protected float minTransmissionOilTemp = 20f;
    [SerializeField]
    protected float maxTransmissionOilTemp = 150f;
    public bool IgnitionEnabled = false;
    private IIgnitionController _ignitionController;

    /*******************************************************************************
         OVERRIDE METHODS
     *******************************************************************************/
    protected override bool Initialize()
    {
        // Only loads the parameter set; the subclass passes it to the CombustionEngine it
        // constructs, so this must run before that.
        _engineParameters = _parameters.GetParameters();
        return true;
    }
    
    protected virtual void Update()
    {
        _rpm = (float)_combustionEngine.getRPM();
        // Fuel mass flow is cylinder air mass flow divided by the air-fuel ratio, and multiplying
        // by frame time integrates it, e.g. 0.14 / 14 = 0.01 per second, so 0.0002 over a 0.02 s
        // frame.
        _totalFuel += (_combustionEngine.getCylinderAirMassFlow() / _combustionEngine.getAirFuelRatio()) * Time.deltaTime;
        
        // Ignition events only flip flags, and the engine reacts here. It starts when both flags
        // are set and stops once IgnitionEnabled is cleared, even if IgnitionCmd is still set.
        if (!IsEngineStarted() && IgnitionEnabled && IgnitionCmd)
        {
            StartEngine(true);
        }
        
        if (IsEngineStarted() && !IgnitionEnabled)
        {
            StartEngine(false);
        }
        CalculateCustomRPM();
    }

    protected void CalculateMass()
    {
        // Sums the mass of every AGXUnity RigidBody under the parent object, so the whole vehicle
        // hierarchy counts, not only this object's children.
        RigidBody[] rigidBodies = transform.parent.GetComponentsInChildren<RigidBody>();
        foreach (RigidBody t in rigidBodies)
        {
            _mass += t.MassProperties.Mass.Value;
        }
    }

    private void EngineController(bool enabler)
    {
        if (_combustionEngine != null )
        {
            // Throttle is zeroed before each enable or disable, so a start or stop begins from
            // zero throttle; the dumper's Update writes its own throttle again afterwards.
            _combustionEngine.setThrottle(0.0);
            _combustionEngine.setEnable(enabler);
        }
    }
    
    public virtual void SetBrake(float value){}
    public virtual void SetThrottle(float throttle){}
    public virtual void SetClutch(bool enabler){}
    public virtual void SetClutch(float enabler){}
    public virtual float GetCurrentSpeed(){return 0;}
    public virtual bool IsGoingForward(){return true;}
    
    public float GetRPMCombustionEngineAGX()
    {
        // Raw simulated engine RPM cached in Update, rounded to two decimals, unlike GetRPM, which
        // returns the smoothed value.
        return (float)Math.Round(_rpm, 2);
    }
    
    protected virtual float GetRPM()
    {
        return (float)Math.Round(GetCustomRPM(), 2);
    }

    float GetCustomRPM()
    {
        return customRPM;
    }

    protected virtual void CalculateCustomRPM()
    {
        // While running, the target is the throttle (0..1) mapped onto _minRPM.._maxRPM by
        // MathUtils.Scale. When stopped the target is 0, so customRPM eases down to zero after a
        // stop.
        desiredRPM = IsEngineStarted() ? MathUtils.Scale((float)_combustionEngine.getThrottle(), 0f, 1f, _minRPM, _maxRPM) : 0f;
        customRPM = Mathf.Lerp(customRPM, desiredRPM, Time.deltaTime / rpmAnimModifier);
    }
    
    public double GetTotalFuel()
    {
        return _totalFuel;
    }

    public float GetMaxSpeed()
    {
        return maxSpeed;
    }

    public float GetNormalizedSpeed()
    {
        return GetCurrentSpeed() / maxSpeed;
    }
    public float GetMass()
    {
        return _mass;
    }
    
    public float engineTemperature 
    {
        get => engineTemp;
        set => engineTemp = value;
    }
    public float minEngineTemperature => minEngineTemp;

    public float maxEngineTemperature => maxEngineTemp;
    public float hydraulicOilTemperature
    {
        get => hydraulicOilTemp;
        set => hydraulicOilTemp = value;
    }
    public float minHydraulicOilTemperature => minHydraulicOilTemp;
    public float maxHydraulicOilTemperature => maxHydraulicOilTemp;
    public float defLiquidLevel => defLiquidLvl;
    
    public float transmissionOilTemperature 
    {
        get => transmissionOilTemp;
        set => transmissionOilTemp = value;
    }
    public float minTransmissionOilTemperature => minTransmissionOilTemp;

    public float maxTransmissionOilTemperature => maxTransmissionOilTemp;
    /// <summary>
    /// Oil temperature's position between its limits, clamped to 0..1; with the defaults, (90 - 20)
    /// / (150 - 20) ≈ 0.54.
    /// </summary>
    public float transmissionOilTempNorm => Mathf.InverseLerp(minTransmissionOilTemp, maxTransmissionOilTemp, transmissionOilTemp);
    public float refrigerantTemperature => 0;


    /**********************************************************************************
     * Interface Methods
     * *********************************************************************************/

    public virtual void StartEngine(bool enable)
    {
        EngineController(enable);
    }
    
    public void StopEngine()
    {
        EngineController(false);
    }

    /// <summary>
    /// Reads the enable flag directly from the AGX engine, so _combustionEngine must already exist.
    /// </summary>
    public bool IsEngineStarted()
    {
        return _combustionEngine.getEnable();
    }

    public float IdleRpm => (float)_engineParameters.idleRPM;
    public float MinRpm => _minRPM;
    public float MaxRpm => _maxRPM;

    public bool CanStall { get; set; }

    public Vector3 MaxAccelerationInfractionThreshold => Vector3.zero;

    public float MaxSpeed => 0;

    public int MaxSpeedInfractionLimit => 0;

    public float SelfAlignmentTorqueFactor
    {
        get => 0;
        set => value = 0;
    }

    public float AccelerationMSFactor
    {
        get => 0;
        set => value = 0;
    }

    public bool PowerTrainEnabled { get; set; }

    public override void InjectDependencies(IContainer container)
    {
        _ignitionController = container.GetVehicleComponent<IIgnitionController>();
        // Key status changes go to OnIgnitionKeyStatusChange, which only sets the two ignition
        // flags for Update to act on.
        _ignitionController.OnStatusChanged += OnIgnitionKeyStatusChange;
    }
    /// <summary>
    /// Running: any state but Ignite clears IgnitionCmd, and Off or Ignite clears IgnitionEnabled
    /// so Update stops the engine; On keeps it running. Stopped: Off or On sets IgnitionEnabled,
    /// and Ignite or On sets IgnitionCmd. Turning On from stopped sets both flags, so the next
    /// Update starts the engine; Off then Ignite ends the same way.
    /// </summary>
    private void OnIgnitionKeyStatusChange(IgnitionState newState)
    {
        if (IsEngineStarted())
        {
            if (newState != IgnitionState.Ignite)
            {
                IgnitionCmd = false;
            }

            if (newState == IgnitionState.Off || newState == IgnitionState.Ignite)
            {
                IgnitionEnabled = false;
            }
        }
        else
        {
            if (newState == IgnitionState.Off || newState == IgnitionState.On)
            {
                IgnitionEnabled = true;
            }

            if (newState == IgnitionState.Ignite || newState == IgnitionState.On)
            {
                IgnitionCmd = true;
            }
        }
    }

    public void BlockFuelFlow(bool isBlocked)
    {
    }
    public float EngineLoad()
    {
        return 0;
    }

    public float GetEngineFuelRate()
    {
        return (float)GetTotalFuel();
    }
    public bool IsStalled()
    {
        return false;
    }
    public bool IsWorking()
    {
        return IsEngineStarted();
    }
    public float Power()
    {
        return 0;
    }

    public float Rpm()
    {
        return GetRPM();
    }
    /// <summary>
    /// Uses the smoothed RPM fraction, so vibration follows GetRPM and is 0 whenever IsWorking
    /// reports the engine disabled.
    /// </summary>
    public float NormalizedEngineVibration
    {
        get
        {
            if (IsWorking())
            {
                return normalizedRPM;
            }

            return 0.0f;

        }
    }

    /// <summary>
    /// Gated by IgnitionCmd instead of the engine's enable flag, so it is 0 once the command is
    /// cleared, e.g. after switching to On while the engine keeps running.
    /// </summary>
    public float NormalizedIgnitionVibration
    {
        get
        {
            if (IgnitionCmd)
            {
                return normalizedRPM;
            }
            return 0.0f;
        }
    }

    public float GetRPMmod()
    {
        // RPM is clamped to _minRPM.._maxRPM before scaling, so any out-of-range RPM reads as the
        // nearest limit's value.
        return MathUtils.Scale(Mathf.Clamp(GetRPM(), _minRPM, _maxRPM), _minRPM, _maxRPM, minRPMmod, maxRPMmod);
    }

    public void SetFuelRatio(float ratio)
    {
    }

    public float Torque()
    {
        return 0;
    }
}
