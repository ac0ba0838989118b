/*
 * Drives a dumper's bucket through two AGX prismatic cylinders and a hinge, and reports the
 * bucket's tilt and a numeric dump state. The overridden hooks split the work:
 * InitializeConstraintsReferences collects each constraint's speed and lock controllers,
 * SetConstraintsSpeed either drives the cylinders from the stored command or locks them, and
 * LockConstraints forces the lock. The _dumpActive flag, shared by SetBucketValue and LockDump,
 * makes locking happen once after motion rather than on every call. Update samples the bucket
 * angle each frame and derives DumpStatus from four flags set by outside code.
 */
using UnityEngine;
using agx;
using agxTerrain;
using AGXUnity;
using AGXUnity.Utils;
using VehicleDynamics;

public class DumperController : MachineryAGXController, IDumper
{
    public DumperSuspensionController dumperSuspensionController;
    [SerializeField] GameObject bucket, body;
    [SerializeField] AGXUnity.Constraint BucketUpperPrismatic,
        BucketLowerPrismatic,
        BucketHinge;

    TargetSpeedController _upperSpeedController,
                          _lowerSpeedController,
                          _hingeSpeedController;
    LockController _upperLockController,
                   _lowerLockController,
                   _hingeLockController;

    agx.Prismatic _upperNativePrismatic,
                     _lowerNativePrismatic;

    agx.Hinge _bucketNativeHinge;

    [SerializeField] float dumpMod = 0.2f;

    /// <summary>
    /// Upper end of the bucket-to-body angle range, in degrees, passed to the scaler as the point
    /// that maps to 1.
    /// </summary>
    float maxAngle = 46.0f;

    [SerializeField] float bucketAngle;
    [SerializeField] float bucketNormalizedAngle;
    /// <summary>
    /// Never assigned here, so the lower end of the range stays at its default of 0 degrees.
    /// </summary>
    float minAngle;

    /// <summary>
    /// Signed speed command stored by SetDumpInput and read by SetDumpSpeed on the next constraint
    /// update.
    /// </summary>
    public float _normalizedDumpSpeedCmd;
    /// <summary>
    /// Set when the cylinders are unlocked and driven; LockDump clears it, so repeated lock
    /// requests while idle do nothing.
    /// </summary>
    private bool _dumpActive;

    public Quaternion DumpLocalRotation => new Quaternion(0f, 0f, 0f, 0f);
    public float DumpPosition => GetNormalizedBucketAngle();
    public float DumpStatus { get; private set; }
    public bool FloatingDump { get; set; }
    public bool FixedDump { get; set; }
    public bool IsDumpGoingUp { get; set; }
    public bool IsDumpGoingDown { get; set; }


    public override void Init()
    {
        base.Init();
        dumperSuspensionController.Initialize();
        // Starts in code 2, the same value CheckDumpStatus uses for a fixed dump.
        DumpStatus = 2f;
    }

    public void SetDumpInput(float input)
    {
        _normalizedDumpSpeedCmd = input;
    }

    public void SetBucketValue(float direction)
    {
        // All three locks are released first; otherwise the locked constraints would hold the
        // bucket against the speed controllers.
        _upperLockController.Enable = false;
        _lowerLockController.Enable = false;
        _hingeLockController.Enable = false;

        // Both cylinders get the same direction and scaling so they extend or retract together.
        SetPrismaticSpeed(_upperNativePrismatic, _upperSpeedController, direction, dumpMod, RPMmod);
        SetPrismaticSpeed(_lowerNativePrismatic, _lowerSpeedController, direction, dumpMod, RPMmod);

        _dumpActive = true;
    }

    public float GetBucketAngle()
    {
        // Quaternion.Angle gives an unsigned angle between 0 and 180 degrees, so the direction of
        // tilt is not distinguished.
        return Quaternion.Angle(bucket.transform.rotation, body.transform.rotation);
    }

    public float GetNormalizedBucketAngle()
    {
        return MathUtils.Scale(GetBucketAngle(), minAngle, maxAngle, 0f, 1f);
    }

    protected override void InitializeConstraintsReferences()
    {
        if (BucketUpperPrismatic)
        {
            _upperSpeedController = GetTargetSpeedController(BucketUpperPrismatic);
            _upperLockController = GetLockController(BucketUpperPrismatic);
            _upperNativePrismatic = InitializeNativePrismatic(BucketUpperPrismatic);
        }

        if (BucketLowerPrismatic)
        {
            _lowerSpeedController = GetTargetSpeedController(BucketLowerPrismatic);
            _lowerLockController = GetLockController(BucketLowerPrismatic);
            _lowerNativePrismatic = InitializeNativePrismatic(BucketLowerPrismatic);
        }

        if (BucketHinge)
        {
            _hingeSpeedController = GetTargetSpeedController(BucketHinge);
            _hingeLockController = GetLockController(BucketHinge);
            _bucketNativeHinge = InitializeNativeHinge(BucketHinge);
        }

        // Set even when some constraints are unassigned; their controllers and native joints then
        // stay null.
        _init = true;
    }
    protected override void LockConstraints()
    {
        LockDump();
    }

    protected override void SetConstraintsSpeed()
    {
        SetDumpSpeed();
    }

    protected override void ControllerConstraintsReset()
    {
        // Only the prismatic pair is reset; the hinge keeps its controller state.
        ResetConstraint(BucketUpperPrismatic, _upperSpeedController, _upperLockController);
        ResetConstraint(BucketLowerPrismatic, _lowerSpeedController, _lowerLockController);
    }

    private void Update()
    {
        bucketAngle = GetBucketAngle();
        bucketNormalizedAngle = GetNormalizedBucketAngle();

        CheckDumpStatus();
    }

    private void SetDumpSpeed()
    {
        if (engineOn && HasValue(_normalizedDumpSpeedCmd))
        {
            SetBucketValue(_normalizedDumpSpeedCmd);
            // The hinge speed controller is switched off while dumping, and its lock was released
            // in SetBucketValue, so the hinge follows the cylinders.
            _hingeSpeedController.Enable = false;
        }
        else
        {
            // No engine or no command: lock, which does nothing if already locked.
            LockDump();
        }
    }

    private void LockDump()
    {
        if (!_dumpActive)
            return;

        LockConstraint(BucketUpperPrismatic, _upperSpeedController, _upperLockController);
        LockConstraint(BucketLowerPrismatic, _lowerSpeedController, _lowerLockController);
        LockConstraint(BucketHinge, _hingeSpeedController, _hingeLockController);

        _dumpActive = false;
    }

    private void CheckDumpStatus()
    {
        // Flags are checked in priority order: up (1), down (3), fixed (2), floating (4). If none
        // is set, DumpStatus keeps its previous value.
        if (IsDumpGoingUp)
        {
            DumpStatus = 1f;
            return;
        }

        if (IsDumpGoingDown)
        {
            DumpStatus = 3f;
            return;
        }

        if (FixedDump)
        {
            DumpStatus = 2f;
            return;
        }

        if (FloatingDump)
        {
            DumpStatus = 4f;
            return;
        }
    }
}
