/*
 * Drives four joints of a low-profile loader (steering, bucket cylinder, lower cylinder and main
 * boom) by writing target speeds to AGXUnity speed controllers. Initialize enables each assigned
 * joint's controller with lock-at-zero and caches the simulation time step. While
 * controllerEnabled is false, Update feeds the inspector sliders to the public setters every
 * frame. Otherwise only outside calls to those setters move the joints.
 */
using UnityEngine;
using AGXUnity;
using AGXUnity.Utils;

public class LowProfileController: ScriptComponent
{

    [SerializeField] float MaxRotationalAcceleration = 1.0f;
    [SerializeField] float MaxLinearAcceleration = 0.3f;

    /// <summary>
    /// Inspector values in -1..1, used directly as speeds only while controllerEnabled is false.
    /// </summary>
    [SerializeField, Range(-1.0f, 1.0f)] float steering;
    [SerializeField, Range(-1.0f, 1.0f)] float bucketPiston;
    [SerializeField, Range(-1.0f, 1.0f)] float lowerPiston;
    [SerializeField, Range(-1.0f, 1.0f)] float mainBoom;

    [SerializeField] Constraint SteerHinge,
                                BucketPrismatic,
                                LowerPistonPrismatic,
                                MainBoomHinge;

    //Movement Reduction
    [SerializeField] float boomMod = 4.0f;
    [SerializeField] float stickMod = 6.0f;
    [SerializeField] float bucketMod = 0.8f;

    [SerializeField] bool controllerEnabled = false;

    TargetSpeedController _steerSpeedController,
                          _bucketPistonSpeedController,
                          _lowerPistonSpeedController,
                          _mainBoomSpeedController;

    /// <summary>
    /// Simulation time step, read once in Initialize and used to turn an acceleration into a
    /// per-step speed change.
    /// </summary>
    float dt;

    protected override bool Initialize()
    {
        if (SteerHinge)
        {
            // GetInitialized forces the constraint to build its native object before its
            // controller is fetched; the asHinge result itself is discarded.
            SteerHinge.GetInitialized<Constraint>().Native.asHinge();
            _steerSpeedController = GetTargetSpeedController(SteerHinge);
            _steerSpeedController.Enable = true;
            // With lock-at-zero, a zero speed command holds the joint in place instead of leaving
            // it free.
            _steerSpeedController.LockAtZeroSpeed = true;
        }

        if (BucketPrismatic)
        {
            BucketPrismatic.GetInitialized<Constraint>().Native.asPrismatic();
            _bucketPistonSpeedController = GetTargetSpeedController(BucketPrismatic);
            _bucketPistonSpeedController.Enable = true;
            _bucketPistonSpeedController.LockAtZeroSpeed = true;
        }

        if (LowerPistonPrismatic)
        {
            LowerPistonPrismatic.GetInitialized<Constraint>().Native.asPrismatic();
            _lowerPistonSpeedController = GetTargetSpeedController(LowerPistonPrismatic);
            _lowerPistonSpeedController.Enable = true;
            _lowerPistonSpeedController.LockAtZeroSpeed = true;

        }

        if (MainBoomHinge)
        {
            MainBoomHinge.GetInitialized<Constraint>().Native.asHinge();
            _mainBoomSpeedController = GetTargetSpeedController(MainBoomHinge);
            _mainBoomSpeedController.Enable = true;
            _mainBoomSpeedController.LockAtZeroSpeed = true;
        }

        dt = (float)GetSimulation().getTimeStep();
        return true;

    }

    protected void Update()
    {
        // Slider values apply only while controllerEnabled is false. Turning the flag on leaves
        // the speeds to external callers.
        if(!controllerEnabled)
        {
          if (SteerHinge)
              SetSteer(steering);

          if (BucketPrismatic)
              SetBucket(bucketPiston);

          if (LowerPistonPrismatic)
              SetLowerPiston(lowerPiston);

          if (MainBoomHinge)
              SetMainBoom(mainBoom);
        }
    }

    public void SetSteer(float value)
    {
        // The value is passed through unscaled as the target speed.
        SetSpeed(_steerSpeedController, value);
    }

    public void SetBucket(float value)
    {
        SetSpeed(_bucketPistonSpeedController, value);
    }

    public void SetLowerPiston(float value)
    {
        SetSpeed(_lowerPistonSpeedController, value);
    }

    public void SetMainBoom(float value)
    {
        SetSpeed(_mainBoomSpeedController, value);
    }

    private float CalculateSpeed(float desiredSpeed, float currentSpeed, float maxAcceleration)
    {
        // Caps the change per step. With maxAcceleration 1 and dt 0.01, a current speed of 0.5 and
        // a desired speed of 2 give 0.51.
        var max = Mathf.Abs(maxAcceleration * dt);
        return Mathf.Clamp(desiredSpeed, currentSpeed - max, currentSpeed + max);
    }

    private void SetSpeed(TargetSpeedController sc, float speed)
    {
        // Snaps near-zero input to exactly 0 so the lock-at-zero behaviour engages.
        if (speed.EqualsZero())
            speed = 0.0f;
        sc.Speed = speed;
    }

    private TargetSpeedController GetTargetSpeedController(Constraint constraint)
    {
        return constraint.GetController<TargetSpeedController>();
    }
}
