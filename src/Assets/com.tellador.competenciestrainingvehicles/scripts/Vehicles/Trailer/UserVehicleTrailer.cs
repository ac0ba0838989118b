/*
 * Builds a trailer user vehicle and couples it to the vehicle in front. Initialize copies the id,
 * settings and references from the factories through Setup, then continues with the parameterless
 * Initialize. Instantiate first places the front vehicle's rear joint under its controller. It
 * then builds the trailer in order: root, physics, steering target, optional cargo, a front joint
 * whose bellows and hitch are matched to the front vehicle, and model, leaving the trailer
 * inactive. InitUserVehicleBehaviours creates the JointUtils link that SetPosition, EnablePhysics,
 * DisablePhysics and Dispose use.
 */
using TellaDor.Vehicles.VehicleFactory;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace TellaDor.Vehicles
{
    [RequireComponent(typeof(Trailer))]
    public class UserVehicleTrailer : BaseUserVehicle
    {
        private VehicleFactory.VehicleFactory _frontVehicleFactory;
        private TrailerFactory _trailerFactory;
        private BrakeAllWheelsOnParkingMode _brakeAllWheels;
        private BaseUserVehicle _frontVehicle;
        private VPVehicleController _frontVehicleController;
        private Trailer _trailer;
        private JointUtils _joint;
        private PlateController _plate;
        private BaseUserVehicle _motorVehicle;

        /// <summary>
        /// myFactory must be a TrailerFactory, since the as cast yields null otherwise and Setup
        /// reads its Id.
        /// </summary>
        public override void Initialize(Transform t, VehicleFactory.VehicleFactory myFactory, BaseUserVehicle frontUserVehicle, VehicleFactory.VehicleFactory frontFactory, BaseUserVehicle motorVehicle)
        {
            this.Setup(t, myFactory as TrailerFactory, frontUserVehicle, frontFactory, motorVehicle);
            this.Initialize();
        }

        private void Setup(
            Transform p,
            TrailerFactory trailerFactory,
            BaseUserVehicle userFrontVehicle,
            VehicleFactory.VehicleFactory frontVehicleFactory,
            BaseUserVehicle motorVehicle)
        {
            _frontVehicleFactory = frontVehicleFactory;
            _trailerFactory = trailerFactory;
            Id = this._trailerFactory.Id; // set id for validating user's vehicle
            parent = p;
            _frontVehicle = userFrontVehicle;
            // The front vehicle must contain a VPVehicleController; joint placement, hitch and
            // bellows matching, and JointUtils.Create all use it.
            _frontVehicleController = userFrontVehicle.GetComponentInVehicle<VPVehicleController>();
            parsedSettings = trailerFactory.ParsedSettings;
            serializedSettings = trailerFactory.SerializedSettings;
            _motorVehicle = motorVehicle;

            SetVehicleFactory(_trailerFactory);
        }

        protected override void Instantiate()
        {
            // The front vehicle's rear joint is placed before the trailer is built, since the
            // trailer's joint setup reads descriptors from the front controller's rear joint.
            InstantiateBehindJointInFrontVehicle(_frontVehicleController.transform);
            InstantiateTrailer();
        }

        private void InstantiateBehindJointInFrontVehicle(Transform parent)
        {
            JointDescriptor jointDescriptor = _frontVehicleFactory.InstantiateBehindJoint();

            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(
                parent,
                jointDescriptor.transform);
        }

        private void InstantiateTrailer()
        {
            // Cargo, front joint and model are parented under vehiclePhysics.transform, so the
            // physics must exist first; the trailer ends inactive.
            SetRootAndCacheComponents(this.parent);
            InstantiatePhysics(this.transform);
            SetTownJointDependencies(vehiclePhysics.transform, _motorVehicle.Transform);
            InstantiateCargo(this.vehiclePhysics.transform);
            InstantiateTrailerJoint(this.vehiclePhysics.transform);
            InstantiateModel(this.vehiclePhysics.transform);
            this.SetActive(false);
        }

        /// <summary>
        /// The steering target is the motor vehicle, not the direct front vehicle; nothing happens
        /// when no MultibodySteering is present.
        /// </summary>
        private void SetTownJointDependencies(Transform transform, Transform motorVehicle)
        {
            var multibodySteering = transform.GetComponentInChildren<MultibodySteering>();

            if (ObjectUtil.IsNotNull(multibodySteering))
            {
                multibodySteering.target = motorVehicle;
            }
        }

        protected override void SetRootAndCacheComponents(Transform p)
        {
            base.SetRootAndCacheComponents(p);
            _trailer = GetComponent<Trailer>();
        }

        /// <summary>
        /// Skipped when the settings carry no cargo; otherwise the cargo sits at the physics root's
        /// local origin.
        /// </summary>
        protected virtual void InstantiateCargo(Transform p)
        {
            if (serializedSettings.CargoSettings.hasCargo)
            {
                CargoManager cargoManager = _trailerFactory.InstantiateCargo();
                TransformUtils.AddChildAndResetItsLocalPositionAndRotation(p, cargoManager.transform);
            }
        }

        /// <summary>
        /// Bellows are matched before the hitch, each only when the trailer joint carries the
        /// matching Back descriptor.
        /// </summary>
        private void InstantiateTrailerJoint(Transform parent)
        {
            JointDescriptor jointDescriptor = _trailerFactory.InstantiateFrontJoint();

            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(
                parent,
                jointDescriptor.transform);

            SolveBellows(jointDescriptor.transform);
            SolveHitch(jointDescriptor.transform);
        }

        private void SolveHitch(Transform jointParent)
        {
            var backHitch = jointParent.GetComponent<BackHitchDescriptor>();
            if (ObjectUtil.IsNotNull(backHitch))
            {
                var hitch = JointUtils.GetBehindJointDescritor(this._frontVehicleController).GetComponent<HitchDescriptor>();
                backHitch.Solve(hitch);
            }
        }

        private void SolveBellows(Transform jointParent)
        {
            var backBellows = jointParent.GetComponent<BackBellowsDescriptor>();
            if (ObjectUtil.IsNotNull(backBellows))
            {
                var bellows = JointUtils.GetBehindJointDescritor(this._frontVehicleController).GetComponent<BellowsDescriptor>();
                backBellows.Solve(bellows);
            }
        }

        /// <summary>
        /// Creates _joint, which SetPosition, EnablePhysics, DisablePhysics and Dispose need; the
        /// parking brake behaviour is built with the front vehicle.
        /// </summary>
        protected override void InitUserVehicleBehaviours()
        {
            this._plate = new PlateController(model3D);
            _plate.Create();
            this.ResolvePropulsion();
            this.ResolveOtherDescriptors();
            this._joint = JointUtils.Create(this._frontVehicleController, vehiclePhysics);
            MatchInertiaHandler.Setup(vehiclePhysics, _frontVehicleController);
            TriangleJointHandler.Setup(vehiclePhysics, this.model3D);
            _brakeAllWheels = new BrakeAllWheelsOnParkingMode(dynamics, _frontVehicle);
            AddUserVehicleBehaviour(_brakeAllWheels);
        }

        /// <summary>
        /// The joint is repositioned before the dynamics move.
        /// </summary>
        public override void SetPosition(Vector3 position, Quaternion rotation)
        {
            this._joint.Reposition();
            this.dynamics.Reposition(position, rotation);
        }

        protected override void ApplyParsedSettings()
        {
            // Places the trailer at the origin; SetLoad runs only with cargo, and all three aids
            // are turned on.
            this.SetPosition(Vector3.zero, Quaternion.identity);
            this.SetSkin();
            this.SetNestedVehicle();


            if (serializedSettings.CargoSettings.hasCargo)
                this.SetLoad();

            this.SetAids(true, true, true);
        }

        private void SetNestedVehicle()
        {
            // Registers this trailer as the one behind the front vehicle.
            _frontVehicle.GetComponentInVehicle<Vehicle>().SetVehicleBehind(this._trailer);
        }

        public override void EnablePhysics()
        {
            // The joint connects before base physics starts and disconnects after it stops,
            // mirroring each other.
            this._joint.Connect();
            base.EnablePhysics();
        }

        public override void DisablePhysics()
        {
            base.DisablePhysics();
            this._joint.Disconnect();
        }

        public BaseUserVehicle GetFrontVehicle()
        {
            return _frontVehicle;
        }

        /// <summary>
        /// Only the joint is disposed; the base Dispose is not called.
        /// </summary>
        public override void Dispose()
        {
            this._joint.Dispose();
        }
    }
}
