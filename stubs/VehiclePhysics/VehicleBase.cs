// Stands in for Vehicle Physics Pro: VehicleBase, the vehicle that steps its blocks and moves its body each fixed step, and VehicleBehaviour.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VehiclePhysics
{
    public class VehicleBase : MonoBehaviour
    {
        public enum WheelPos { Default = 0, Left = 0, Right = 1 }

        public class WheelState
        {
            public VPWheelCollider wheelCol;
            public bool steerable;
            public float steerAngle;   // degrees, the steering's
            public float suspensionCompression;
            public float suspensionLoad;   // newtons
            public GroundMaterial groundMaterial;   // the ground under the wheel: the material of the collider below it
        }

        public Transform centerOfMass;

        public DataBus data = new DataBus();
        public Wheel[] wheels = new Wheel[0];
        public WheelState[] wheelState = new WheelState[0];

        public Rigidbody cachedRigidbody { get; private set; }
        public float speed { get; private set; }   // m/s along the body's forward axis
        public int wheelCount => wheels.Length;

        public event Action onBeforeUpdateBlocks;
        public event Action onImpact;
        public event Action onRawCollision;
        public Collider lastContactedCollider { get; private set; }
        public Collider lastImpactedCollider { get; private set; }
        public Vector3 localImpactPosition { get; private set; }
        public Vector3 localImpactVelocity { get; private set; }

        // Forces that a controller adds this step besides its wheels' drive and brake torques.
        private protected float driveForce, brakeForce;

        readonly List<VehicleBehaviour> behaviours = new List<VehicleBehaviour>();
        readonly List<Block> blocks = new List<Block>();
        bool initialized, fixedStepDone;

        protected virtual void OnInitialize() { }
        protected virtual void OnFinalize() { }
        protected virtual void DoUpdateBlocks() { }
        protected virtual void DoUpdateData() { }

        public virtual int GetWheelIndex(int axle, WheelPos position = WheelPos.Default)
        {
            int index = axle * 2 + Mathf.Clamp((int)position, 0, 1);
            return index < wheelCount ? index : -1;
        }
        public virtual int GetAxleCount() => wheelCount / 2;
        public virtual int GetWheelsInAxle(int axle) => axle < GetAxleCount() ? 2 : 0;
        public virtual object GetInternalObject(Type type) => null;

        protected void SetNumberOfWheels(int count)
        {
            wheels = new Wheel[count];
            wheelState = new WheelState[count];
            for (int i = 0; i < count; i++) { wheels[i] = new Wheel(); wheelState[i] = new WheelState(); }
        }

        // Wheels from the VPWheelCollider components under the vehicle, in hierarchy order.
        private protected void SetWheelsFromColliders(IList<VPWheelCollider> colliders)
        {
            SetNumberOfWheels(colliders.Count);
            for (int i = 0; i < colliders.Count; i++)
            {
                wheelState[i].wheelCol = colliders[i];
                wheels[i].ext.radius = colliders[i].radius;
                wheels[i].mass = colliders[i].mass;
            }
        }

        Steering steering;

        // The first axle steers by the steer input
        private protected void SteerFirstAxle()
        {
            steering = new Steering();
            for (int i = 0; i < Mathf.Min(2, wheelCount); i++)
                steering.AddWheel(wheelState[i], GetWheelLocalPosition(wheelState[i].wheelCol), Steering.SteeringMode.Steerable, 1f);
        }

        private protected void Steer(int[] input)
        {
            steering.steerInput = input[InputData.Steer] / 10000f;
            steering.DoUpdate();
        }

        public Vector3 GetWheelLocalPosition(VPWheelCollider wheelCol) => transform.InverseTransformPoint(wheelCol.transform.position);
        public void AddWheelBrakeTorque(int wheel, float torque) { if (wheel >= 0 && wheel < wheelCount) wheels[wheel].AddBrakeTorque(torque); }
        public float GetWheelRadius(int wheel) => wheels[wheel].ext.radius;
        public void SetWheelRadius(int wheel, float radius)
        {
            wheels[wheel].ext.radius = radius;
            if (wheelState[wheel].wheelCol != null) wheelState[wheel].wheelCol.radius = radius;
        }
        public TireFriction GetWheelTireFriction(int wheel) => wheels[wheel].tireFriction;
        public void SetWheelTireFriction(int wheel, TireFriction tireFriction) => wheels[wheel].tireFriction = tireFriction;

        internal void Register(VehicleBehaviour behaviour)
        {
            behaviours.Add(behaviour);
            behaviours.Sort((a, b) => a.GetUpdateOrder().CompareTo(b.GetUpdateOrder()));
            if (initialized) behaviour.OnEnableVehicle();
        }

        internal void Unregister(VehicleBehaviour behaviour)
        {
            if (behaviours.Remove(behaviour) && initialized) behaviour.OnDisableVehicle();
        }

        void OnEnable()
        {
            cachedRigidbody = GetComponent<Rigidbody>();
            if (cachedRigidbody == null) cachedRigidbody = gameObject.AddComponent<Rigidbody>();
            OnInitialize();
            initialized = true;
            foreach (var b in behaviours.ToArray()) b.OnEnableVehicle();
        }

        void OnDisable()
        {
            foreach (var b in behaviours.ToArray()) b.OnDisableVehicle();
            OnFinalize();
            initialized = false;
        }

        void FixedUpdate()
        {
            float dt = Time.fixedDeltaTime;
            foreach (var b in behaviours.ToArray()) if (b.enabled) b.UpdateVehicleInput();
            onBeforeUpdateBlocks?.Invoke();
            driveForce = brakeForce = 0f;
            DoUpdateBlocks();
            CollectBlocks();
            foreach (var block in blocks) block.Step(dt);
            MoveBody(dt);
            DoUpdateData();
            foreach (var b in behaviours.ToArray()) if (b.enabled) b.FixedUpdateVehicle();
            fixedStepDone = true;
        }

        void Update()
        {
            foreach (var b in behaviours.ToArray()) if (b.enabled) b.UpdateVehicle();
            if (!fixedStepDone) return;
            fixedStepDone = false;
            foreach (var b in behaviours.ToArray()) if (b.enabled) b.UpdateAfterFixedUpdate();
        }

        // Every block that drives a wheel, directly or through others.
        void CollectBlocks()
        {
            blocks.Clear();
            foreach (var w in wheels)
                for (var b = w.input; b != null && !blocks.Contains(b); b = b.input) blocks.Add(b);
        }

        // No collision world: the wheels carry the weight, the drive and brake torques on the wheels that touch the
        // ground (and the controller's drive force) change the speed within the tires' grip, and the body moves along
        // its forward axis by that speed.
        void MoveBody(float dt)
        {
            float mass = Mathf.Max(cachedRigidbody.mass, 1f);
            float weight = mass * -Physics.gravity.y;
            float drive = driveForce, brake = brakeForce, grip = 0f;
            int grounded = 0;
            for (int i = 0; i < wheelCount; i++)
            {
                if (wheelState[i].wheelCol != null && wheelState[i].wheelCol.hidden) continue;
                var w = wheels[i];
                float r = Mathf.Max(w.ext.radius, 0.01f);
                drive += w.DriveTorque() / r;
                brake += w.brakeTorque / r;
                grip += w.tireFriction != null ? w.tireFriction.settings.adherentFriction : 1f;
                grounded++;
            }
            // This caps the summed drive and brake force by one limit for the whole body (weight
            // times the tires' mean adherent friction) and models no sideways slip, unlike Vehicle
            // Physics Pro, which computes longitudinal and lateral tire forces at each wheel from
            // its tire friction model and that wheel's load and applies them to the rigidbody.
            float maxForce = grounded > 0 ? weight * grip / grounded : weight;
            // A force that a behaviour put on the body since the last step (its velocity beyond the one this left) pushes it too
            if (!cachedRigidbody.isKinematic) speed += Vector3.Dot(cachedRigidbody.velocity - movedVelocity, transform.forward);
            float v = speed + Mathf.Clamp(drive, -maxForce, maxForce) / mass * dt;
            float slow = (Mathf.Min(brake, maxForce) + weight * RollingResistance) / mass * dt;
            v = Mathf.Abs(v) <= slow ? 0f : v - Mathf.Sign(v) * slow;
            speed = v;

            for (int i = 0; i < wheelCount; i++)
            {
                var w = wheels[i];
                var ws = wheelState[i];
                bool touching = ws.wheelCol == null || !ws.wheelCol.hidden;
                w.angularVelocity = touching ? speed / Mathf.Max(w.ext.radius, 0.01f) : 0f;
                w.brakeTorque = 0f;
                ws.suspensionLoad = touching && grounded > 0 ? weight / grounded : 0f;
                if (ws.wheelCol != null)
                {
                    ws.groundMaterial = Ground(ws.wheelCol, ws.groundMaterial);
                    ws.wheelCol.angularVelocity = w.angularVelocity;
                    ws.wheelCol.angularPosition += w.angularVelocity * dt;
                }
            }

            Turn(dt);
            Vector3 velocity = transform.forward * speed;
            if (cachedRigidbody.isKinematic)
                transform.position += velocity * dt;
            else
                cachedRigidbody.velocity = cachedRigidbody.useGravity ? velocity - Physics.gravity * dt : velocity;
            movedVelocity = velocity;
        }

        // The steered wheels turn the body at v·tan(steer)/wheelbase, the wheelbase from them to the middle of the others
        void Turn(float dt)
        {
            // Here the heading is turned directly by a kinematic bicycle-model rate set on the
            // rotation, unlike Vehicle Physics Pro, where turning comes from the lateral tire
            // forces acting on the rigidbody.
            float steer = 0f, front = 0f, rear = 0f;
            int steered = 0, others = 0;
            foreach (var ws in wheelState)
            {
                if (ws.wheelCol == null) continue;
                float z = GetWheelLocalPosition(ws.wheelCol).z;
                if (ws.steerable) { steer += ws.steerAngle; front += z; steered++; }
                else { rear += z; others++; }
            }
            if (steered == 0 || others == 0) return;
            float wheelbase = Mathf.Max(Mathf.Abs(front / steered - rear / others), 0.1f);
            float turnRate = speed * Mathf.Tan(steer / steered * Mathf.Deg2Rad) / wheelbase;
            transform.rotation = Quaternion.AngleAxis(turnRate * Mathf.Rad2Deg * dt, Vector3.up) * transform.rotation;
        }

        // The material of the nearest collider below the wheel's centre (none without a material)
        static GroundMaterial Ground(VPWheelCollider wheel, GroundMaterial last)
        {
            if (!Physics.Raycast(wheel.transform.position, Vector3.down, out RaycastHit hit, wheel.radius * 2f) || hit.collider.sharedMaterial == null)
                return null;
            return last != null && last.physicMaterial == hit.collider.sharedMaterial ? last : new GroundMaterial { physicMaterial = hit.collider.sharedMaterial };
        }

        Vector3 movedVelocity;   // the body's velocity once the physics' step has moved it by this step's speed

        const float RollingResistance = 0.015f;

        void OnCollisionEnter(Collision collision)
        {
            lastContactedCollider = lastImpactedCollider = collision.collider;
            localImpactVelocity = new Vector3(0f, 0f, speed);
            localImpactPosition = collision.transform != null ? transform.InverseTransformPoint(collision.transform.position) : Vector3.zero;
            onRawCollision?.Invoke();
            onImpact?.Invoke();
        }
    }

    public class VehicleBehaviour : MonoBehaviour
    {
        public VehicleBase vehicle { get; private set; }

        public virtual int GetUpdateOrder() => 0;
        public virtual void OnEnableVehicle() { }
        public virtual void OnDisableVehicle() { }
        public virtual void UpdateVehicleInput() { }
        public virtual void FixedUpdateVehicle() { }
        public virtual void UpdateVehicle() { }
        public virtual void UpdateAfterFixedUpdate() { }

        void OnEnable()
        {
            vehicle = GetComponentInParent<VehicleBase>();
            if (vehicle != null) vehicle.Register(this);
        }

        void OnDisable()
        {
            if (vehicle != null) vehicle.Unregister(this);
        }
    }
}
