/*
 * Abstract base for vehicle scripts that hold an AGX combustion engine and power line. Its Update
 * samples RPM, integrates fuel use and starts or stops the engine from the ignition flags, while
 * subclasses create the engine and supply braking, throttle, clutch and speed. The remaining
 * members are accessors over those values and over a mass summed from child rigid bodies.
 */
using AGXUnity;
using agx;
using agxDriveTrain;
using agxPowerLine;
using agxPowerLine.Driveline;
using VehicleDynamics.AGX;
using UnityEngine;
using VehicleDynamics;

public abstract class CombustionEngineBase : ScriptComponent
{
    //Fields
    [SerializeField]
    protected bool allowExternalInput;

    //AGX fields
    protected agxDriveTrain.CombustionEngine _combustionEngine;
    protected agxPowerLine.PowerLine _powerLine;

    //Debug Field
    [SerializeField]
    protected CombustionParametersScriptableObject _parameters;
    [SerializeField]
    protected float maxSpeed = 71;
    [SerializeField]
    protected float _rpm;
    [SerializeField]
    protected double _totalFuel;
    [SerializeField]
    protected float _mass;

    [Tooltip("Powertrain enabled gets throttle input and provides output torque")]
    public bool PowerTrainEnabled = true;
    [SerializeField]
    public bool IgnitionCmd = false;
    public bool IgnitionEnabled = false;
    private bool EngineRunning = false;

    public abstract void SetBrake(float value);
    public abstract void SetThrottle(float throttle);
    public abstract void SetClutch(bool enabler);
    public abstract float GetCurrentSpeed();
    public bool IsRunning {
        get { return EngineRunning; }
    }

    /// <summary>
    /// _combustionEngine must be created before the first Update. Fuel is integrated as air mass
    /// flow divided by the air-fuel ratio, times frame time.
    /// </summary>
    protected void Update()
    {
        _rpm = (float)_combustionEngine.getRPM();
        _totalFuel += _combustionEngine.getCylinderAirMassFlow() / _combustionEngine.getAirFuelRatio() * Time.deltaTime;

        // check that the engine ignite and stopped for the first time to start it.
        if (EngineRunning == false && IgnitionEnabled == true && IgnitionCmd == true)
        {
            // Starting needs both IgnitionEnabled and IgnitionCmd; stopping below needs only
            // IgnitionEnabled to be false, so clearing IgnitionCmd alone keeps the engine running.
            EngineRunning = true;
            StartEngine(true);
        }
        if(EngineRunning == true && IgnitionEnabled == false)
        {
            EngineRunning = false;
            StartEngine(false);
        }
            



    }

    protected void CalculateMass()
    {
        _mass = 0;
        // GetComponentsInChildren also returns a body on this object itself.
        var bodies = GetComponentsInChildren<AGXUnity.RigidBody>();
        foreach (var body in bodies)
        {
            _mass += body.MassProperties.Mass.Value;
        }
    }

    public void EngineController(bool enabler)
    {
        // Does nothing before a subclass has created the engine.
        if (_combustionEngine != null)
        {
            _combustionEngine.setEnable(enabler);
        }
    }

    public float GetRPM()
    {
        return _rpm;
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
        // Divides by maxSpeed, so both must use the same unit; for example 35.5 / 71 = 0.5.
        return GetCurrentSpeed() / maxSpeed;
    }

    public float GetMass()
    {
        return _mass;
    }

    public void StartEngine(bool enable)
    {
        EngineController(enable);
    }

    public void StopEngine()
    {
        EngineController(false);
    }

    public bool IsEngineStarted()
    {
        // Reports the engine's enable flag, not whether it is actually turning.
        return _combustionEngine.getEnable();
    }

}
