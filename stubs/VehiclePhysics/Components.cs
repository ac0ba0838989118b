// Stands in for Vehicle Physics Pro: wheel colliders, vehicle joints, actuators, cargo and add-on components, the DirectInput wrapper.
using UnityEngine;
using EdyCommonTools;

namespace VehiclePhysics
{
    public class VPWheelCollider : MonoBehaviour
    {
        public float radius = 0.5f;
        public float mass = 20f;
        public float springRate = 40000f;
        public float damperRate = 3000f;
        public bool hidden;   // a hidden wheel carries no load and touches nothing

        public float angularVelocity { get; internal set; }   // rad/s
        public float angularPosition { get; internal set; }   // rad
    }

    // A joint that moves a part of the vehicle; with no physics world the part takes its target pose at once.
    public class VPVehicleJoint : MonoBehaviour
    {
        public Quaternion referenceRotation = Quaternion.identity;

        bool captured;
        Quaternion m_originalRotation, m_targetRotation;
        Vector3 m_originalPosition, m_targetPosition;

        void Capture()
        {
            if (captured) return;
            captured = true;
            m_originalRotation = m_targetRotation = transform.localRotation;
            m_originalPosition = transform.localPosition;
        }

        public Quaternion originalRotation { get { Capture(); return m_originalRotation; } }

        public Quaternion targetRotation
        {
            get { Capture(); return m_targetRotation; }
            set { Capture(); m_targetRotation = value; transform.localRotation = value; }
        }

        // Offset from the original local position.
        public Vector3 targetPosition
        {
            get { Capture(); return m_targetPosition; }
            set { Capture(); m_targetPosition = value; transform.localPosition = m_originalPosition + value; }
        }

        public void ResetTargetRotation(Quaternion rotation) => targetRotation = rotation;
        public void ResetTargetPosition(Vector3 position) => targetPosition = position;
    }

    public class VPTelemetry : MonoBehaviour
    {
        public static string customData = "";
    }

    /// <summary>
    /// This component is empty here and reads no input. The library's standard input component
    /// feeds the vehicle's Input channel from Unity's input axes. In this stub, those entries
    /// change only when other code sets them.
    /// </summary>
    public class VPStandardInput : MonoBehaviour { }

    /// <summary>
    /// This component applies no force here. The library's anti-roll bar resists body roll by
    /// shifting load between the two wheels of an axle.
    /// </summary>
    public class VPAntiRollBar : MonoBehaviour { }

    public class VPSolidCargo : MonoBehaviour { }

    public class VPLiquidCargo : MonoBehaviour
    {
        public float maxCargoMass = 1000f;
        public float fillLevel;            // 0 ... 1
        public Vector3 localPosition;
        public Vector3 tankerSize = Vector3.one;
        public float viscosityFactor = 1f;
    }

    public class VPCameraController : MonoBehaviour
    {
        public Transform target;
    }

    // Re-reads the tires after a change; the stand-in's wheels read their tire settings every step.
    public class VPTirePressureEmulator : MonoBehaviour
    {
        public void Refresh() { }
    }

    // Adapts the suspension to the load; the stand-in has no suspension geometry to adapt.
    public class VPDynamicSuspension : MonoBehaviour
    {
        public bool ignoreEngineState;
        public bool disableSuspensionUpdates;

        public void AdjustNow() { }
    }

    public class ActuatorBase : MonoBehaviour
    {
        public float input;   // -1 ... 1

        internal virtual void Step(float dt) { }
    }

    // Hydraulic actuators stepped by the behaviour that owns them.
    public static class Actuator
    {
        // Slides its transform along direction, between 0 and maxPosition, at rate (m/s) times the input,
        // which follows its target with sensitivity and gravity.
        public class Linear : ActuatorBase
        {
            public float maxPosition = 1f;
            public float rate = 0.1f;
            public float inputSensitivity = 10f;
            public float inputGravity = 10f;
            public MathUtility.Axis direction = MathUtility.Axis.Forward;

            float m_input, m_position;
            Vector3? m_origin;

            internal override void Step(float dt)
            {
                float target = Mathf.Clamp(input, -1f, 1f);
                float change = Mathf.Abs(target) > Mathf.Abs(m_input) ? inputSensitivity : inputGravity;
                m_input = Mathf.MoveTowards(m_input, target, change * dt);
                m_position = Mathf.Clamp(m_position + m_input * rate * dt, 0f, maxPosition);
                m_origin ??= transform.localPosition;
                transform.localPosition = m_origin.Value + Direction() * m_position;
            }

            Vector3 Direction()
            {
                switch (direction)
                {
                    case MathUtility.Axis.Left: return Vector3.left;
                    case MathUtility.Axis.Right: return Vector3.right;
                    case MathUtility.Axis.Down: return Vector3.down;
                    default: return Vector3.forward;
                }
            }
        }

        // Turns at a fixed rate (degrees/s) times the input; its joint's target turns with it about the joint's axis.
        public class Rotary : ActuatorBase
        {
            public ConfigurableJoint joint;
            public float angle { get; private set; }

            const float Rate = 20f;

            internal override void Step(float dt)
            {
                angle += Mathf.Clamp(input, -1f, 1f) * Rate * dt;
                if (joint != null) joint.targetRotation = Quaternion.Euler(angle, 0f, 0f);
            }
        }

        public static ActuatorBase[] FindActuators(Component owner) => owner.GetComponentsInChildren<ActuatorBase>(true);
        public static void OnEnable(ActuatorBase[] actuators) { foreach (var a in actuators) a.input = 0f; }
        public static void Start(ActuatorBase[] actuators) { }
        public static void FixedUpdate(ActuatorBase[] actuators) { foreach (var a in actuators) if (a.isActiveAndEnabled) a.Step(Time.deltaTime); }
    }

    public class GroundMaterial
    {
        public PhysicMaterial physicMaterial;   // the collider material the ground is made of
    }

    public class GroundMaterialHit { }

    // DirectInput devices: there is no DirectInput here, so the wrapper does not load and lists no device.
    public struct DIDEVICEINSTANCE
    {
        public string instanceName;
    }

    public static class DIWrapperManager
    {
        public static bool Initialize() => false;
    }

    public static class DIWrapper
    {
        public static int GetNumDevices() => 0;
        public static bool GetDeviceInfo(int index, out DIDEVICEINSTANCE info) { info = default; return false; }
    }
}

namespace VehiclePhysics.Specialized
{
    // Wheel loader attachment: boom and bucket move between their limits at their rates times the inputs;
    // the steering position follows the steering input of the data bus.
    public class WheelLoaderControl : VehicleBehaviour
    {
        public VPVehicleJoint boomJoint;
        public VPVehicleJoint bucketJoint;
        public VPVehicleJoint steeringJoint;
        public float boomInput;     // -1 ... 1
        public float bucketInput;   // -1 ... 1

        public float boomPosition { get; private set; }
        public float bucketPosition { get; private set; }
        public float steeringPosition { get; private set; }

        const float Rate = 0.3f;                    // share of the travel per second
        const float BoomTravel = 90f, BucketTravel = 150f, SteeringTravel = 40f;   // degrees

        public override void FixedUpdateVehicle()
        {
            float dt = Time.deltaTime;
            boomPosition = Mathf.Clamp01(boomPosition + Mathf.Clamp(boomInput, -1f, 1f) * Rate * dt);
            bucketPosition = Mathf.Clamp01(bucketPosition + Mathf.Clamp(bucketInput, -1f, 1f) * Rate * dt);
            steeringPosition = Mathf.Clamp(vehicle.data.Get(Channel.Input, InputData.Steer) / 10000f, -1f, 1f);
            Turn(boomJoint, Vector3.right, -boomPosition * BoomTravel);
            Turn(bucketJoint, Vector3.right, -bucketPosition * BucketTravel);
            Turn(steeringJoint, Vector3.up, steeringPosition * SteeringTravel);
        }

        static void Turn(VPVehicleJoint joint, Vector3 axis, float angle)
        {
            if (joint != null) joint.targetRotation = Quaternion.AngleAxis(angle, axis) * joint.referenceRotation * joint.originalRotation;
        }
    }
}

namespace VehiclePhysics.Specialized
{
    // Stabilizer legs: each leg's position (0 retracted, 1 deployed) moves at its rate times its input, and its joint
    // turns down with it.
    public class StabilizersControl : VehicleBehaviour
    {
        [System.Serializable]
        public class Stabilizer
        {
            public VPVehicleJoint joint;
        }

        public Stabilizer leftStabilizer = new Stabilizer();
        public Stabilizer rightStabilizer = new Stabilizer();
        public float leftInput;     // -1 ... 1
        public float rightInput;    // -1 ... 1

        public float leftPosition { get; private set; }
        public float rightPosition { get; private set; }

        const float Rate = 0.4f;        // share of the travel per second
        const float Travel = 80f;       // degrees

        public override void FixedUpdateVehicle()
        {
            float dt = Time.deltaTime;
            leftPosition = Mathf.Clamp01(leftPosition + Mathf.Clamp(leftInput, -1f, 1f) * Rate * dt);
            rightPosition = Mathf.Clamp01(rightPosition + Mathf.Clamp(rightInput, -1f, 1f) * Rate * dt);
            Turn(leftStabilizer.joint, leftPosition);
            Turn(rightStabilizer.joint, rightPosition);
        }

        static void Turn(VPVehicleJoint joint, float position)
        {
            if (joint != null) joint.targetRotation = Quaternion.AngleAxis(position * Travel, Vector3.forward) * joint.referenceRotation * joint.originalRotation;
        }
    }
}

namespace VehiclePhysics.Utility
{
    // The cargo's load and the masses it goes between: its mass by the load rides on the vehicle's body.
    public class VariableCargo : VehicleBehaviour
    {
        public float load;   // 0 ... 1
        public float loadedMass = 1000f;
        public float unloadedMass;

        float carried;

        public override void UpdateVehicleInput()
        {
            float mass = Mathf.Lerp(unloadedMass, loadedMass, load);
            vehicle.cachedRigidbody.mass += mass - carried;
            carried = mass;
        }

        public override void OnDisableVehicle()
        {
            vehicle.cachedRigidbody.mass -= carried;
            carried = 0f;
        }
    }
}

namespace VehiclePhysics.UI
{
    public class SetableSlider : MonoBehaviour { }
}
