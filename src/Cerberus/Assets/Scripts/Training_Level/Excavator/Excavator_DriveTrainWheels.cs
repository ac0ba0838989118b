/*
 * Builds and runs an AGX power line for a wheeled excavator. A combustion engine feeds a torque
 * converter, the gearbox's AGX gear and a locked centre differential. That differential splits
 * into a left and a right clutch, and each clutch feeds a locked side differential that fans out
 * to nine wheel actuators through one gear per wheel. Track inputs in [-1, 1] become those
 * per-wheel gear ratios, and the same call also sets the clutches, brakes, throttle and steering.
 * Each wheel shaft also carries a hinge whose motor is held at zero speed and acts as its brake.
 * Initialize must run before any control call, because each setter walks the arrays it fills.
 */
using System;
using AGXUnity;
using agx;
using VehicleDynamics;
using UnityEngine;
using UnityEngine.SceneManagement;
using VehicleDynamics.AGX;
using Zenject;
using agxDriveTrain;
using Debug = UnityEngine.Debug;
using Constraint = AGXUnity.Constraint;



using agxPowerLine;
   public class ExcavatorDriveTrainWheels : DriveTrainController, ITracksAGX
   {
      /// <summary>
      /// Supplies the AGX gear between the torque converter and the centre differential, plus the
      /// turtle mode, gear wheel value and ratio limits read for RPM and throttle.
      /// </summary>
      private ExcavatorGearBox excavatorGearBox;

      [SerializeField] private Constraint _leftSprocket;

      [SerializeField] private Constraint _rightSprocket;

      private Hinge _leftHinge;
      private Hinge _rightHinge;

      private TorqueConverter _torqueConverter;
      private DryClutch _rightClutch;
      private Gear _rightGear;
      private DryClutch _leftClutch;
      private Gear _leftGear;
      private Differential _differential;
      [SerializeField] private bool _enableEngine = false;

      private Hinge _leftBrakeHinge;
      private Hinge _rightBrakeHinge;

      [SerializeField] private bool brake;
      [SerializeField, Range(0, 1)] private float brakeValue;

      [SerializeField] private bool _rightClutchBool;
      [SerializeField] private bool _leftClutchBool;
      /// <summary>
      /// Last input per side. SetGearDirectionTracks compares against it, so the gear ratios,
      /// animation and clutch release are reapplied only when the input changes.
      /// </summary>
      [SerializeField, Range(-1, 1)] private float _rightGearRange;
      [SerializeField, Range(-1, 1)] private float _leftGearRange;

      [SerializeField] private float gearRatioValue = 100;

      [SerializeField] private AGXUnity.RigidBody _bodyRigidbody;
      /// <summary>
      /// Midpoint of the base class's RPM band, recomputed in Initialize. It splits the band
      /// between turtle and normal mode; e.g. 800 and 2000 give 1400.
      /// </summary>
      [SerializeField] private float _middleRpms;
      /// <summary>
      /// Throttle bounds while the tracks are driven; SetTracksThrottle maps the gearbox ratio into
      /// this range.
      /// </summary>
      [Range(0,1)] public float minThrottleReference;
      [Range(0,1)] public float maxThrottleReference;

      /// <summary>
      /// Wheel hinge constraints per side. Initialize reads indexes 0 to 8 on each, so each array
      /// needs at least nine entries.
      /// </summary>
      [SerializeField] private Constraint[] leftWheels;
      [SerializeField] private Constraint[] rightWheels;

      /// <summary>
      /// One gear per wheel, between the side differential and the wheel actuator. Its ratio is set
      /// to the track input.
      /// </summary>
      private Gear[] _leftGears;
      private Gear[] _rightGears;

      private Hinge[] _lefttBrakeHinges;
      private Hinge[] _rightBrakeHinges;

      private Differential _leftDifferential;
      private Differential _rightDifferential;
      public float LeftTrackInput => _leftGearRange;
      public float RightTrackInput => _rightGearRange;
      public float NormalizedForwardsInput { get; set; }
      public float NormalizedSidewaysInput { get; set; }

      public Animator leftTrackAnim;
      public Animator rightTrackAnim;

      ExcavatorWheelsSteering steeringComponent;

      VehicleDynamics.AGX.ExcavatorController _excavatorController;

      /// <summary>
      /// Guards the spawn callbacks, so the drivetrain is never built twice or torn down when it
      /// does not exist.
      /// </summary>
      private bool initialized;
      
      public override void InjectDependencies(VehicleDynamics.ComponentBasedModel.IContainer container) {
         base.InjectDependencies(container);
         _excavatorController = container.GetVehicleComponent<VehicleDynamics.AGX.ExcavatorController>();
      }

      protected override bool Initialize()
      {
         base.Initialize();
         // The arrays must exist before the CreateSideDriveTrainN calls below store into them.
         InitArray();

         _middleRpms = _minRPM + (_maxRPM - _minRPM) * 0.5f;
         excavatorGearBox = GetComponent<ExcavatorGearBox>();
         steeringComponent = GetComponent<ExcavatorWheelsSteering>();
         if (excavatorGearBox)
         {
            // The gearbox sets itself up here, before its AGXgear is wired between the torque
            // converter and the centre differential below.
            excavatorGearBox.Initialize();
         }
         else
         {
            print("ExcavatorDriveTrain: Gearbox not found.");
         }

         _powerLine = new PowerLine();
         GetSimulation().add(_powerLine);
         _combustionEngine = new CombustionEngine(_engineParameters);
         // The engine starts disabled at zero throttle; SetTracksThrottle sets the throttle once
         // track input arrives.
         _combustionEngine.setThrottle(0);
         _powerLine.add(_combustionEngine);
         _combustionEngine.setEnable(false);

         _torqueConverter = new TorqueConverter();

         _differential = new Differential();
         // All three differentials are locked, so the outputs of each turn together. Steering
         // therefore comes from the per-wheel gear ratios, not from differential slip.
         _differential.setLock(true);

         _leftDifferential = new Differential();
         _leftDifferential.setLock(true);

         _rightDifferential = new Differential();
         _rightDifferential.setLock(true);

         // Both side clutches get a very high torque capacity and start locked in manual mode.
         // They pass torque until SetClutch or SetLeftClutch/SetRightClutch disengages them.
         _leftClutch = new DryClutch();
         _leftClutch.setTorqueCapacity(1e6);
         _leftClutch.setTimeConstant(2);
         _leftClutch.setAutoLock(true);
         _leftClutch.setManualMode(true);
         _leftClutch.setLock(true);

         _rightClutch = new DryClutch();
         _rightClutch.setTorqueCapacity(1e6);
         _rightClutch.setTimeConstant(2);
         _rightClutch.setAutoLock(true);
         _rightClutch.setManualMode(true);
         _rightClutch.setLock(true);

         // Each wheel's AGXUnity hinge is initialized and wrapped in a rotational actuator, where
         // the power line applies torque to that wheel.
         RotationalActuator leftLastWheelActuator0 = new RotationalActuator(leftWheels[0].GetInitialized<Constraint>().Native.asHinge());
         RotationalActuator leftLastWheelActuator1 = new RotationalActuator(leftWheels[1].GetInitialized<Constraint>().Native.asHinge());
         RotationalActuator leftLastWheelActuator2 = new RotationalActuator(leftWheels[2].GetInitialized<Constraint>().Native.asHinge());
         RotationalActuator leftLastWheelActuator3 = new RotationalActuator(leftWheels[3].GetInitialized<Constraint>().Native.asHinge());
         RotationalActuator leftLastWheelActuator4 = new RotationalActuator(leftWheels[4].GetInitialized<Constraint>().Native.asHinge());
         RotationalActuator leftLastWheelActuator5 = new RotationalActuator(leftWheels[5].GetInitialized<Constraint>().Native.asHinge());
         RotationalActuator leftLastWheelActuator6 = new RotationalActuator(leftWheels[6].GetInitialized<Constraint>().Native.asHinge());
         RotationalActuator leftLastWheelActuator7 = new RotationalActuator(leftWheels[7].GetInitialized<Constraint>().Native.asHinge());
         RotationalActuator leftLastWheelActuator8 = new RotationalActuator(leftWheels[8].GetInitialized<Constraint>().Native.asHinge());

         RotationalActuator rightLastWheelActuator0 = new RotationalActuator(rightWheels[0].GetInitialized<Constraint>().Native.asHinge());
         RotationalActuator rightLastWheelActuator1 = new RotationalActuator(rightWheels[1].GetInitialized<Constraint>().Native.asHinge());
         RotationalActuator rightLastWheelActuator2 = new RotationalActuator(rightWheels[2].GetInitialized<Constraint>().Native.asHinge());
         RotationalActuator rightLastWheelActuator3 = new RotationalActuator(rightWheels[3].GetInitialized<Constraint>().Native.asHinge());
         RotationalActuator rightLastWheelActuator4 = new RotationalActuator(rightWheels[4].GetInitialized<Constraint>().Native.asHinge());
         RotationalActuator rightLastWheelActuator5 = new RotationalActuator(rightWheels[5].GetInitialized<Constraint>().Native.asHinge());
         RotationalActuator rightLastWheelActuator6 = new RotationalActuator(rightWheels[6].GetInitialized<Constraint>().Native.asHinge());
         RotationalActuator rightLastWheelActuator7 = new RotationalActuator(rightWheels[7].GetInitialized<Constraint>().Native.asHinge());
         RotationalActuator rightLastWheelActuator8 = new RotationalActuator(rightWheels[8].GetInitialized<Constraint>().Native.asHinge());

         Shaft torqueConverter2engineShaft = new Shaft();
         Shaft torqueConverter2gearboxShaft = new Shaft();
         Shaft gearbox2DifferentialShaft = new Shaft();
         Shaft differential2LeftSideShaft = new Shaft();
         Shaft differential2RightSideShaft = new Shaft();
         Shaft leftClutch2Actuator=new Shaft();
         Shaft rightClutch2Actuator=new Shaft();

         // Chain order: engine, torque converter, gearbox gear, centre differential, then one
         // shaft per side. Each side's wheels get power only through that side's clutch and side
         // differential.
         _combustionEngine.connect(torqueConverter2engineShaft);
         torqueConverter2engineShaft.connect(_torqueConverter);
         _torqueConverter.connect(torqueConverter2gearboxShaft);
         torqueConverter2gearboxShaft.connect(excavatorGearBox.AGXgear);
         excavatorGearBox.AGXgear.connect(gearbox2DifferentialShaft);
         gearbox2DifferentialShaft.connect(_differential);
         _differential.connect(differential2RightSideShaft);
         _differential.connect(differential2LeftSideShaft);

         differential2LeftSideShaft.connect(_leftClutch);
         _leftClutch.connect(leftClutch2Actuator);
         leftClutch2Actuator.connect(_leftDifferential);

         differential2RightSideShaft.connect(_rightClutch);
         _rightClutch.connect(rightClutch2Actuator);
         rightClutch2Actuator.connect(_rightDifferential);

         (_leftGears[0], _lefttBrakeHinges[0]) = CreateSideDriveTrainN(_leftDifferential, leftLastWheelActuator0);
         (_leftGears[1], _lefttBrakeHinges[1]) = CreateSideDriveTrainN(_leftDifferential, leftLastWheelActuator1);
         (_leftGears[2], _lefttBrakeHinges[2]) = CreateSideDriveTrainN(_leftDifferential, leftLastWheelActuator2);
         (_leftGears[3], _lefttBrakeHinges[3]) = CreateSideDriveTrainN(_leftDifferential, leftLastWheelActuator3);
         (_leftGears[4], _lefttBrakeHinges[4]) = CreateSideDriveTrainN(_leftDifferential, leftLastWheelActuator4);
         (_leftGears[5], _lefttBrakeHinges[5]) = CreateSideDriveTrainN(_leftDifferential, leftLastWheelActuator5);
         (_leftGears[6], _lefttBrakeHinges[6]) = CreateSideDriveTrainN(_leftDifferential, leftLastWheelActuator6);
         (_leftGears[7], _lefttBrakeHinges[7]) = CreateSideDriveTrainN(_leftDifferential, leftLastWheelActuator7);
         (_leftGears[8], _lefttBrakeHinges[8]) = CreateSideDriveTrainN(_leftDifferential, leftLastWheelActuator8);


         (_rightGears[0], _rightBrakeHinges[0]) = CreateSideDriveTrainN(_rightDifferential, rightLastWheelActuator0);
         (_rightGears[1], _rightBrakeHinges[1]) = CreateSideDriveTrainN(_rightDifferential, rightLastWheelActuator1);
         (_rightGears[2], _rightBrakeHinges[2]) = CreateSideDriveTrainN(_rightDifferential, rightLastWheelActuator2);
         (_rightGears[3], _rightBrakeHinges[3]) = CreateSideDriveTrainN(_rightDifferential, rightLastWheelActuator3);
         (_rightGears[4], _rightBrakeHinges[4]) = CreateSideDriveTrainN(_rightDifferential, rightLastWheelActuator4);
         (_rightGears[5], _rightBrakeHinges[5]) = CreateSideDriveTrainN(_rightDifferential, rightLastWheelActuator5);
         (_rightGears[6], _rightBrakeHinges[6]) = CreateSideDriveTrainN(_rightDifferential, rightLastWheelActuator6);
         (_rightGears[7], _rightBrakeHinges[7]) = CreateSideDriveTrainN(_rightDifferential, rightLastWheelActuator7);
         (_rightGears[8], _rightBrakeHinges[8]) = CreateSideDriveTrainN(_rightDifferential, rightLastWheelActuator8);

         // Every brake hinge now exists, so the vehicle starts fully braked.
         CalculateMass();
         SetBrake(1);

         // In a scene whose name contains test_scene, the controller is taken from this GameObject
         // instead of the injected one.
         if (SceneManager.GetActiveScene().name.Contains("test_scene"))
         {
            _excavatorController = GetComponent<VehicleDynamics.AGX.ExcavatorController>(); 
         }

         initialized = true;
         return true;
      }

      /// <summary>
      /// Stopping the engine skips the base method. It tears the drivetrain down and rebuilds it,
      /// which leaves a disabled engine at zero throttle with the brakes on.
      /// </summary>
      public override void StartEngine(bool enable)
      {
         if (!enable)
         {
            ResetDriveTrain();
            Initialize();
            return;
         }
         base.StartEngine(enable);
      }

      public override void OnStartSpawn()
      {
         if (!initialized)
         {
            return;
         }

         ResetDriveTrain();
      }

      public override void OnFinishSpawn()
      {
         if (initialized)
         {
            return;
         }

         Initialize();
      }

      /// <summary>
      /// Removes the power line and every created brake hinge from the simulation, then disposes
      /// the engine. The null checks skip entries that were never filled.
      /// </summary>
      private void ResetDriveTrain()
      {
         GetSimulation().remove(_powerLine);

         foreach (Hinge hinge in _lefttBrakeHinges)
         {
            if (hinge != null)
               GetSimulation().remove(hinge);
         }

         foreach (Hinge hinge in _rightBrakeHinges)
         {
            if (hinge != null)
               GetSimulation().remove(hinge);
         }

         _combustionEngine.Dispose();
         initialized = false;
      }

      private void InitArray()
      {
         _leftGears = new Gear[9];
         _rightGears = new Gear[9];
         _lefttBrakeHinges = new Hinge[9];
         _rightBrakeHinges= new Hinge[9];
      }
      
      private void SetLeftTrackAnimValue(float speed)
      {
         leftTrackAnim.SetFloat("Speed", speed);
      }
      
      private void SetRightTrackAnimValue(float speed)
      {
         rightTrackAnim.SetFloat("Speed", speed);
      }
      /// <summary>
      /// Every brake motor targets zero speed, with its force limited to value × 1,050,000; e.g.
      /// 0.5 gives ±525,000. A value of 0 or below disables the motors, so the wheels turn freely.
      /// </summary>
      public override void SetBrake(float value)
      {
         brakeValue = value;
         
         var brakeForce = value * 1050000f;

         foreach (Hinge hinge in _lefttBrakeHinges)
         {
            hinge.getMotor1D().setEnable(value > 0);
            hinge.getMotor1D().setSpeed(0);
            hinge.getMotor1D().setForceRange(new agx.RangeReal(-brakeForce, brakeForce));
         }

         foreach (Hinge hinge in _rightBrakeHinges)
         {
            hinge.getMotor1D().setEnable(value > 0);
            hinge.getMotor1D().setSpeed(0);
            hinge.getMotor1D().setForceRange(new agx.RangeReal(-brakeForce, brakeForce));
         }
      }

      /// <summary>
      /// Per-side variant with the same force scale; unlike the single-value overload, it leaves
      /// brakeValue unchanged.
      /// </summary>
      public void SetBrake(float left, float right)
      {
         var leftBrakeForce = left * 1050000f;
         var rightBrakeForce = right * 1050000f;

         foreach (Hinge hinge in _lefttBrakeHinges)
         {
            hinge.getMotor1D().setEnable(left > 0);
            hinge.getMotor1D().setSpeed(0);
            hinge.getMotor1D().setForceRange(new agx.RangeReal(-leftBrakeForce, leftBrakeForce));
         }

         foreach (Hinge hinge in _rightBrakeHinges)
         {
            hinge.getMotor1D().setEnable(right > 0);
            hinge.getMotor1D().setSpeed(0);
            hinge.getMotor1D().setForceRange(new agx.RangeReal(-rightBrakeForce, rightBrakeForce));
         }
      }
      
      /// <summary>
      /// Picks a target RPM from the gearbox wheel value, which is 0 while the engine is off. In
      /// turtle mode 0–1 is scaled onto minimum to middle RPM, otherwise onto middle to maximum.
      /// E.g. with 800–2000 RPM and a wheel value of 0.5, a linear Scale gives 1100 in turtle mode
      /// and 1700 otherwise.
      /// </summary>
      protected override void CalculateCustomRPM()
      {
         
         //RPM Depends on the gear level
         if (excavatorGearBox.IsTurtleModeActive())
         {
            desiredRPM = IsEngineStarted() ? MathUtils.Scale(excavatorGearBox.gearWheelValue, 0, 1, _minRPM, _middleRpms) : 0;
         }
         else
         {
            desiredRPM = IsEngineStarted() ? MathUtils.Scale(excavatorGearBox.gearWheelValue, 0, 1, _middleRpms, _maxRPM) : 0;
            
         }

         // Eases toward the target instead of jumping; e.g. a 0.02 s frame with rpmAnimModifier
         // 0.5 closes 4% of the gap.
         customRPM = Mathf.Lerp(customRPM, desiredRPM, Time.deltaTime / rpmAnimModifier);
         
      }

      /// <summary>
      /// Converts m/s to km/h and rounds to one decimal: 2.345 m/s gives 8.442, shown as 8.4. It
      /// uses the velocity's magnitude, so reversing also reads positive.
      /// </summary>
      public override float GetCurrentSpeed()
      { 
        return Mathf.Round(GetSpeedMeterPerSecond() * 3.6f * 10f)/10f;
      }
      
      public float GetSpeedMeterPerSecond()
      {
         return _bodyRigidbody.LinearVelocity.magnitude;
      }

      /// <summary>
      /// While the engine runs and the hydraulics are unlocked, inputs pass through. Otherwise both
      /// sides get zero, which brakes every wheel. SetClutch runs second and overrides the
      /// engagement with its dead band.
      /// </summary>
      public void SetTracksDirectionAndClutch(float leftValue, float rightValue)
      {
         if (IsEngineStarted() && !_excavatorController.IsHydraulicLocked())
         {
            SetGearDirectionTracks(leftValue, rightValue);
            SetClutch(leftValue,rightValue);
         }
         else
         {
            SetGearDirectionTracks(0,0);
            SetClutch(0f,0f);
         }
      }

      /// <summary>
      /// Engages a clutch only for inputs outside ±0.01. E.g. 0.005 leaves the clutch disengaged,
      /// even though SetGearDirectionTracks engages it for any nonzero input.
      /// </summary>
      private void SetClutch(float leftValue,float rightValue)
      {
         
         _leftClutchBool = leftValue > 0.01f || leftValue < -0.01f;
         _rightClutchBool = rightValue > 0.01f || rightValue < -0.01f;

         _leftClutch.setEngage(_leftClutchBool);
         _rightClutch.setEngage(_rightClutchBool);
      }

      //Create side based on sprocket gear

      private (Gear,DryClutch,Hinge) CreateSideDriveTrain(Differential differential,RotationalActuator actuator)
      {
         Shaft differential2ClutchShaft=new Shaft();
         Shaft clutch2ActuatorShaft=new Shaft();
         Shaft actuator2SprocketShaft=new Shaft();

         Gear sprocketGear=new Gear();
               sprocketGear.setGearRatio(1);
         DryClutch clutch = new DryClutch();
         clutch.setTorqueCapacity(1e6);
         clutch.setTimeConstant(2);
         clutch.setAutoLock(true);
         clutch.setManualMode(true);
         clutch.setLock(true);



         differential.connect(differential2ClutchShaft);
         differential2ClutchShaft.connect(clutch);
         clutch.connect(clutch2ActuatorShaft);
         clutch2ActuatorShaft.connect(sprocketGear);
         sprocketGear.connect(actuator2SprocketShaft);
         actuator2SprocketShaft.connect(actuator);


         Frame sprocketHingeFrame = new Frame();
         agx.RigidBody sprocketRigidBody = actuator2SprocketShaft.getRotationalDimension().getOrReserveBody();
         sprocketHingeFrame.setLocalRotate(new Quat(Vec3.Z_AXIS(), actuator2SprocketShaft.getRotationalDimension().getWorldDirection()));
         Hinge sprocketPlayerHinge = new Hinge(sprocketRigidBody, sprocketHingeFrame);
         GetSimulation().add(sprocketPlayerHinge);

         return (sprocketGear, clutch, sprocketPlayerHinge);
      }

      /// <summary>
      /// Wires one wheel: side differential, shaft, gear, second shaft, actuator. The gear's
      /// starting ratio of 1 is later overwritten by SetGearValueLeft/Right.
      /// </summary>
      private (Gear, Hinge) CreateSideDriveTrainN(Differential differential, RotationalActuator actuator)
      {
         Shaft actuator2differentialShaft = new Shaft();
         Shaft differential2ActuatorShaft = new Shaft();


         Gear actuatorGear = new Gear();
         actuatorGear.setGearRatio(1);

         differential.connect(differential2ActuatorShaft);
         differential2ActuatorShaft.connect(actuatorGear);
         actuatorGear.connect(actuator2differentialShaft);
         actuator2differentialShaft.connect(actuator);


         // The brake hinge sits on the rotational body AGX reserves for the wheel shaft. Its frame
         // is rotated so that the Z axis, which AGX uses as the hinge axis, lines up with the
         // shaft's world direction, so the hinge motor can hold the shaft's rotation.
         Frame sprocketHingeFrame = new Frame();
         agx.RigidBody sprocketRigidBody = actuator2differentialShaft.getRotationalDimension().getOrReserveBody();
         sprocketHingeFrame.setLocalRotate(new Quat(Vec3.Z_AXIS(),
            actuator2differentialShaft.getRotationalDimension().getWorldDirection()));
         Hinge sprocketPlayerHinge = new Hinge(sprocketRigidBody, sprocketHingeFrame);
         GetSimulation().add(sprocketPlayerHinge);

         return (actuatorGear, sprocketPlayerHinge);
      }

      //Clutch directions
      public void SetLeftClutch(bool enabler)
      {
         _leftClutchBool = enabler;
         _leftClutch.setEngage(enabler);
      }

      public void SetRightClutch(bool enabler)
      {
         _rightClutchBool = enabler;
         _rightClutch.setEngage(enabler);
      }

      //Gear Directions
      public void SetGearDirection(float gearRange)
      {
         // Sets both sides to one input without touching the brakes, clutches, throttle or
         // animation.
         _rightGearRange = gearRange;
         _leftGearRange = gearRange;
         SetGearValueLeft(gearRange);
         SetGearValueRight(gearRange);
      }
      
      /// <summary>
      /// Brakes engage fully only when both inputs are exactly zero; otherwise they release. A side
      /// whose input changed gets its clutch released and its stored input, animation and gear
      /// ratios updated. Steering is then chosen, each clutch engages for any nonzero input, and
      /// throttle applies if either side moves.
      /// </summary>
      public void SetGearDirectionTracks(float leftGearRange, float rightGearRange)
      {
         SetBrake((leftGearRange == 0.0f && rightGearRange==0.0f) ? 1 : 0);
         
         if (_leftGearRange != leftGearRange)
         {
            SetLeftClutch(false);
            _leftGearRange = leftGearRange;
            SetLeftTrackAnimValue(leftGearRange);
            SetGearValueLeft(_leftGearRange);
         }

         if (_rightGearRange != rightGearRange)
         {
            SetRightClutch(false);
            _rightGearRange = rightGearRange;
            SetRightTrackAnimValue(rightGearRange);
            SetGearValueRight(_rightGearRange);
         }

         if (steeringComponent != null)
         {
            steeringComponent.SelectSteerDirection(leftGearRange, rightGearRange);
         }
        
         SetLeftClutch(leftGearRange!=0);
         SetRightClutch(rightGearRange!=0);
         SetTracksThrottle(leftGearRange!=0 || rightGearRange!=0);
      }

      //Set Engine Power per gear
      private void SetTracksThrottle(bool trackInput)
      {
         // Throttle stays 0 without track input. Otherwise the gearbox ratio is inverted within
         // its limits and mapped onto the references. E.g. with limits 1 and 5, ratio 2 becomes 4,
         // then 0.75, and with references 0.2 and 1 a linear Scale gives 0.8. A lower ratio
         // therefore means more throttle.
         float normalizedGearValue = 0;
         if(trackInput)
         normalizedGearValue = MathUtils.Scale((MathUtils.Scale((excavatorGearBox.maxGearRatio-excavatorGearBox.gearRatio)+excavatorGearBox.minGearRatio, excavatorGearBox.minGearRatio,excavatorGearBox.maxGearRatio,0,1)), (0),1,minThrottleReference,maxThrottleReference);
         
         _combustionEngine.setThrottle(normalizedGearValue);
      }

      //Set Gear ratio per gear
      private void SetGearValueLeft(float value)
      {
         // Each gear takes the input directly as its ratio, so the input's sign sets that wheel's
         // turning direction.
         foreach (Gear gear in _leftGears)
         {
            gear.setGearRatio(value);
         }
      }
      
      private void SetGearValueRight(float value)
      {
         foreach (Gear gear in _rightGears)
         {
            gear.setGearRatio(value);
         }
      }
   }
