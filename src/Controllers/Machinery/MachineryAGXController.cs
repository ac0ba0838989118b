/*
 * Drives machine actuators through AGX hinge and prismatic constraints, with subclasses filling in
 * the empty virtual hooks that find, lock, reset and drive their own constraints. Each OnUpdate
 * reads the engine state from the drive train. While the engine is off, a trim is running or the
 * machine is spawning, it calls LockConstraints; otherwise it calls SetConstraintsSpeed and
 * refreshes RPMmod. Init must run before any speed helper, because it caches the simulation time
 * step that CalculateSpeed uses to limit how far a speed may change in one step. When spawning
 * finishes, a coroutine calls ControllerConstraintsReset and keeps the constraints locked for one
 * second.
 */
using System.Collections;
using agx;
using AGXUnity;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using AGXUnity.Utils;
using MathfExtensions = UnityEngine.Mathf;
using UnityEngine.SceneManagement;
using Constraint = AGXUnity.Constraint;
using TargetSpeedController = AGXUnity.TargetSpeedController;
using LockController = AGXUnity.LockController;
using RangeController = AGXUnity.RangeController;

public class MachineryAGXController : BaseVehicleComponent
{
    [SerializeField]
    protected bool controllerEnabled = false;
    /// <summary>
    /// Simulation time step cached by Init. While it is 0, CalculateSpeed allows no change at all,
    /// so every commanded speed stays at the current speed.
    /// </summary>
    private float dt = 0;

    /// <summary>
    /// Largest change of hinge speed per second. Multiplied by dt, it gives the per-step limit in
    /// CalculateSpeed.
    /// </summary>
    [SerializeField] private float MaxRotationalAcceleration = .5f;
    [SerializeField] private float MaxLinearAcceleration = 0.3f;
    
    [SerializeField]
    protected bool isTestScene = false;
    
    protected bool _init = false; 
    /// <summary>
    /// True from OnStartSpawn until OnFinishSpawn, and OnUpdate keeps the constraints locked during
    /// that time.
    /// </summary>
    protected bool _IsSpawning = false;  
    /// <summary>
    /// True only while the TrimToZero coroutine is waiting.
    /// </summary>
    protected bool _isTrimming =  false;

    /// <summary>
    /// Drive-train multiplier applied to every commanded speed. It starts at 1, so speeds are
    /// unscaled until a drive train reports a value.
    /// </summary>
    protected float RPMmod = 1;
    /// <summary>
    /// Defaults to true, so a controller without a drive train drives its constraints instead of
    /// locking them.
    /// </summary>
    protected bool engineOn = true;

    protected DriveTrainController _driveTrain;

    public override void InjectDependencies(IContainer container)
    {
        _driveTrain = container.GetVehicleComponent<DriveTrainController>();
    }

    protected virtual void Start()
    {
        // In scenes whose name contains "test_scene", no container injects dependencies, so the
        // component initializes itself and takes the drive train from its own GameObject.
        isTestScene = SceneManager.GetActiveScene().name.Contains("test_scene");
        if (isTestScene)
        {
            Init();
            _driveTrain = GetComponent<DriveTrainController>();
        }
    }

    public agxSDK.Simulation GetSimulation()
    {
        // Once the AGXUnity simulation singleton is destroyed, this returns null instead of
        // touching it.
        if (Simulation.IsDestroyed)
        {
            return null;
        }
        return Simulation.Instance?.Native;
    }
    
    public override void Init()
    {
        // The step length is cached before constraint references are set up.
        dt = (float)GetSimulation().getTimeStep();
        InitializeConstraintsReferences();
        
    }

    public override void OnStartSpawn()
    {
        _IsSpawning = true;
    }

    public override void OnFinishSpawn()
    {
        _IsSpawning = false;
        IEnumerator trigger = TrimToZero(1f);
        StartCoroutine(trigger);
    }

    public override void OnUpdate()
    {
        if (_driveTrain)
        {
            engineOn = _driveTrain.IsWorking();
        }
        
        // Locking wins over driving whenever any of the three conditions holds.
        if (!engineOn || _isTrimming || _IsSpawning)
        {
            LockConstraints();
        }
        else
        {
            SetConstraintsSpeed();
            if (_driveTrain)
            {
                // RPMmod is read after SetConstraintsSpeed, so this frame's speeds still use the
                // previous frame's multiplier.
                RPMmod = _driveTrain.GetRPMmod();
            }
        }  
    }
    
    protected virtual void InitializeConstraintsReferences()
    {
        
    }

    protected virtual void LockConstraints()
    {
        
    }

    protected virtual void SetConstraintsSpeed()
    {
        
    }

    protected virtual void ControllerConstraintsReset()
    {
        
    }

    protected void SetHingeSpeed(Hinge nativeHinge, TargetSpeedController speedController, float value,float mod,float modRpm)
    {
        float currentSpeed = (float)nativeHinge.getCurrentSpeed();
        // Example: value 1, mod 0.5 and modRpm 2 give a desired speed of 1. With a current speed
        // of 0.2, a max of 0.5 and a dt of 0.01, the result is 0.205.
        var calculateSpeed = CalculateSpeed((value*mod*modRpm), currentSpeed, MaxRotationalAcceleration);
        SetSpeed(speedController, calculateSpeed);
    }
    
    protected void SetHingeSpeedClamp(Hinge nativeHinge, TargetSpeedController speedController, float value,float mod,float modRpm)
    {
        float currentSpeed = (float)nativeHinge.getCurrentSpeed();
        var calculateSpeed = CalculateSpeed((value*mod*modRpm), currentSpeed, MaxRotationalAcceleration);
        // Caps the result at the magnitude of the raw input, so mod and modRpm can lower the speed
        // but not raise it beyond it. For value -0.3 the range is [-0.3, 0.3].
        calculateSpeed = MathfExtensions.Clamp(calculateSpeed, -MathfExtensions.Abs(value), MathfExtensions.Abs(value));
        SetSpeed(speedController, calculateSpeed);

    }

    protected void SetPrismaticSpeed(Prismatic nativePrismatic, TargetSpeedController speedController, float value,float mod,float modRpm)
    {
        float currentSpeed = (float)nativePrismatic.getCurrentSpeed();
        // Same as the hinge version, but limited by MaxLinearAcceleration.
        float calculateSpeed = CalculateSpeed((value*mod*modRpm), currentSpeed, MaxLinearAcceleration);
        SetSpeed(speedController, calculateSpeed);
    }
    
    protected void SetPrismaticSpeedClamp(Prismatic nativePrismatic, TargetSpeedController speedController, float value,float mod,float modRpm)
    {
        float currentSpeed = (float)nativePrismatic.getCurrentSpeed();
        float calculateSpeed = CalculateSpeed((value*mod*modRpm), currentSpeed, MaxLinearAcceleration);
        calculateSpeed = MathfExtensions.Clamp(calculateSpeed, -MathfExtensions.Abs(value), MathfExtensions.Abs(value));
        SetSpeed(speedController, calculateSpeed);
    }

    protected TargetSpeedController GetTargetSpeedController(Constraint constraint)
    {
        return constraint.GetController<TargetSpeedController>(Constraint.ControllerType.Primary);    
    }

    protected LockController GetLockController(Constraint constraint)
    {
        return constraint.GetController<LockController>(Constraint.ControllerType.Primary);
    }

    protected Hinge InitializeNativeHinge(Constraint hingeConstraint)
    {
        // GetInitialized makes sure the native constraint exists. Its result is discarded, and
        // Native is read again to return the hinge.
        hingeConstraint.GetInitialized<Constraint>().Native.asHinge();
        return hingeConstraint.Native.asHinge();
    }
    
    protected Prismatic InitializeNativePrismatic(Constraint prismaticConstraint)
    {
        prismaticConstraint.GetInitialized<Constraint>().Native.asPrismatic();
        return prismaticConstraint.Native.asPrismatic();
    }

    protected void ResetConstraint(Constraint constraint,TargetSpeedController speedController,LockController lockController)
    {
        if (constraint)
        {
            // Turns off the speed controller and writes lock position 0 while the lock is briefly
            // enabled, then disables the lock. This leaves the speed controller enabled with
            // LockAtZeroSpeed off. A destroyed or null constraint is skipped.
            speedController.Enable = false;
            speedController.LockAtZeroSpeed = false;
            lockController.Enable = true;
            lockController.Position = 0.0f;
            lockController.Enable = false;
            speedController.Enable = true;
        }
    }

    protected void LockConstraint(Constraint constraint, TargetSpeedController speedController,
        LockController lockController)
    {
            // Holds the constraint where it is: the lock targets the current angle and the speed
            // target is 0 with LockAtZeroSpeed set. Unlike ResetConstraint, there is no check on
            // the constraint.
            speedController.Speed = 0.0f;
            speedController.LockAtZeroSpeed = true;
            lockController.Position = constraint.GetCurrentAngle(Constraint.ControllerType.Primary);
            lockController.Enable = true;
            speedController.Enable = true;
    }

    protected bool HasValue(float inputValue)
    {
        // True for any nonzero value. It is false for 0 and for NaN, since both comparisons fail
        // on NaN.
        return inputValue > 0.0f || inputValue < 0.0f;
    }
    
    protected float GetHingeDegrees(Constraint hinge)
    {
        // Radians converted to degrees and rounded to two decimals, e.g. 0.5 rad gives 28.65.
        return (float)System.Math.Round(agx.agxSWIG.radiansToDegrees( hinge.GetCurrentAngle(Constraint.ControllerType.Primary)),2);
    }

     protected virtual float CalculateSpeed(float desiredSpeed, float currentSpeed, float maxAcceleration)
    {
        // Abs keeps the lower clamp bound below the upper one even if the maximum or dt is
        // negative.
        float acceleration =  MathfExtensions.Abs((float)(maxAcceleration * dt));
        return MathfExtensions.Clamp(desiredSpeed, currentSpeed - acceleration, currentSpeed + acceleration);
    }

    private void SetSpeed(TargetSpeedController targetSpeedController, float speed)
    {
        // Magnitudes under 1e-6 are snapped to an exact 0.
        if (AGXUnity.Utils.Math.EqualsZero(speed, 1e-06f))
        {
            speed = 0;
        }
        
        targetSpeedController.Speed = speed;
        // Clearing LockAtZeroSpeed undoes what LockConstraint set, so the constraint follows the
        // new speed.
        targetSpeedController.LockAtZeroSpeed = false;
    }
    
    private IEnumerator TrimToZero(float _trimTime)
    {
        Debug.Log("Trimming actuators to zero");
        _isTrimming = true;
        // Constraints are reset first, and OnUpdate keeps locking them until the wait ends.
        ControllerConstraintsReset();
        yield return new WaitForSeconds(_trimTime);
        _isTrimming = false;
    }
    
    protected bool IsConstraintInRange(Constraint constraint, RangeController rangeController)
    {
        // Both bounds are strict, so an angle exactly at Min or Max counts as out of range.
        return constraint.GetCurrentAngle(Constraint.ControllerType.Primary) < rangeController.Range.Max && constraint.GetCurrentAngle(Constraint.ControllerType.Primary) > rangeController.Range.Min;
    }

    protected bool IsConstraintOnMaxRange(Constraint constraint, float input, RangeController rangeController)
    {
        // True when the angle is at or past Max and the input still pushes in the positive
        // direction.
        return rangeController.Range.Max <= constraint.GetCurrentAngle(Constraint.ControllerType.Primary)
               && input > 0;
    }
    
    protected bool IsConstraintOnMinRange(Constraint constraint, float input, RangeController rangeController)
    {
        // True when the angle is at or below Min and the input still pushes in the negative
        // direction.
        return rangeController.Range.Min >= constraint.GetCurrentAngle(Constraint.ControllerType.Primary)
               && input < 0;
    }

    protected float GetNormalizedValue(Constraint constraint, RangeController rangeController)
    {
        // InverseLerp clamps to [0, 1]. For example, a range of -1 to 1 with an angle of 0 gives
        // 0.5.
        return MathfExtensions.InverseLerp(rangeController.Range.Min,rangeController.Range.Max, constraint.GetCurrentAngle(Constraint.ControllerType.Primary));
    }
    
    
}
