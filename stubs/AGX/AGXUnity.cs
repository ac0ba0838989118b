// Stands in for AGXUnity: script components, the Simulation singleton stepped each FixedUpdate, rigid bodies whose transforms follow their native bodies.
using System.Collections.Generic;
using AGXUnity.Utils;
using UnityEngine;

namespace AGXUnity
{
    public abstract class ScriptComponent : MonoBehaviour
    {
        public enum States { CONSTRUCTED, AWAKE, INITIALIZING, INITIALIZED, DESTROYED }

        public States State { get; private set; } = States.CONSTRUCTED;

        public T GetInitialized<T>() where T : ScriptComponent
        {
            if (State == States.DESTROYED) return null;
            if (State == States.CONSTRUCTED || State == States.AWAKE)
            {
                State = States.INITIALIZING;
                State = Initialize() ? States.INITIALIZED : States.AWAKE;
                if (State != States.INITIALIZED) return null;
            }
            return this as T;
        }

        protected virtual bool Initialize() => true;
        protected virtual void OnAwake() { }
        protected virtual void OnDestroy() => State = States.DESTROYED;

        protected void Awake()
        {
            if (State == States.CONSTRUCTED) State = States.AWAKE;
            OnAwake();
        }

        protected virtual void Start() => GetInitialized<ScriptComponent>();

        protected agxSDK.Simulation GetSimulation() => Simulation.Instance.GetInitialized<Simulation>()?.Native;
    }

    public abstract class ScriptAsset : ScriptableObject
    {
        bool initialized;
        public T GetInitialized<T>() where T : ScriptAsset
        {
            if (!initialized) initialized = Initialize();
            return initialized ? this as T : null;
        }
        protected virtual bool Initialize() => true;
    }

    public class UniqueGameObject<T> : ScriptComponent where T : ScriptComponent
    {
        static T instance;

        public static bool IsDestroyed { get; private set; }

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null) instance = new GameObject(typeof(T).FullName).AddComponent<T>();
                    IsDestroyed = false;
                }
                return instance;
            }
        }

        protected override void OnDestroy()
        {
            if (ReferenceEquals(instance, this)) { instance = null; IsDestroyed = true; }
            base.OnDestroy();
        }
    }

    public class StepCallbackFunctions
    {
        public delegate void StepCallbackDef();
        public StepCallbackDef PostStepForward;
    }

    public class Simulation : UniqueGameObject<Simulation>
    {
        public enum AutoSteppingModes { FixedUpdate, Disabled }

        agxSDK.Simulation native;
        internal readonly List<RigidBody> bodies = new List<RigidBody>();

        public AutoSteppingModes AutoSteppingMode { get; set; } = AutoSteppingModes.FixedUpdate;
        public StepCallbackFunctions StepCallbacks { get; } = new StepCallbackFunctions();

        public agxSDK.Simulation Native
        {
            get
            {
                if (native == null)
                {
                    native = new agxSDK.Simulation();
                    native.setTimeStep(Time.fixedDeltaTime);
                }
                return native;
            }
        }

        void FixedUpdate()
        {
            if (AutoSteppingMode != AutoSteppingModes.FixedUpdate) return;
            Native.setTimeStep(Time.fixedDeltaTime);
            Native.stepForward();
            foreach (var body in bodies.ToArray())
                if (body && body.isActiveAndEnabled) body.SyncUnityTransform();
            StepCallbacks.PostStepForward?.Invoke();
        }
    }

    public class ScriptAssetManager : UniqueGameObject<ScriptAssetManager> { }

    public class CollisionGroupsManager : UniqueGameObject<CollisionGroupsManager> { }

    public class DefaultAndUserValue<T>
    {
        public T DefaultValue { get; set; }
        public T UserValue { get; set; }
        public bool UseDefault { get; set; } = true;
        public T Value => UseDefault ? DefaultValue : UserValue;
    }

    public class MassProperties
    {
        /// <summary>
        /// The default mass is a fixed 1 here, whereas AGXUnity calculates the default from the
        /// body's shapes and their materials. SetDefaultCalculated only copies the native body's
        /// mass, which Initialize itself set from this value.
        /// </summary>
        public DefaultAndUserValue<float> Mass { get; } = new DefaultAndUserValue<float> { DefaultValue = 1f };
        public DefaultAndUserValue<Vector3> CenterOfMassOffset { get; } = new DefaultAndUserValue<Vector3>();

        public void SetDefaultCalculated(agx.RigidBody native)
        {
            if (native != null) Mass.DefaultValue = (float)native.mass;
        }
    }

    public class RigidBody : ScriptComponent
    {
        [SerializeField] agx.RigidBody.MotionControl motionControl = agx.RigidBody.MotionControl.DYNAMICS;
        Simulation simulation;

        public agx.RigidBody Native { get; private set; }
        [field: SerializeField] public MassProperties MassProperties { get; private set; } = new MassProperties();

        public agx.RigidBody.MotionControl MotionControl
        {
            get => motionControl;
            set { motionControl = value; Native?.setMotionControl(value); }
        }

        public Vector3 LinearVelocity => Native != null ? Native.getVelocity().ToHandedVector3() : Vector3.zero;
        public Vector3 AngularVelocity => Native != null ? Native.getAngularVelocity().ToHandedVector3() : Vector3.zero;

        protected override bool Initialize()
        {
            Native = new agx.RigidBody { mass = MassProperties.Mass.Value, name = name };
            Native.setPosition(transform.position.ToHandedVec3());
            Native.setRotation(transform.rotation.ToHandedQuat());
            Native.setMotionControl(motionControl);
            Native.setEnable(isActiveAndEnabled);
            simulation = Simulation.Instance.GetInitialized<Simulation>();
            simulation.Native.add(Native);
            simulation.bodies.Add(this);
            foreach (var shape in GetComponentsInChildren<Collide.Shape>()) shape.GetInitialized<Collide.Shape>();
            return true;
        }

        void OnEnable() => Native?.setEnable(true);
        void OnDisable() => Native?.setEnable(false);

        protected override void OnDestroy()
        {
            if (simulation != null && Native != null)
            {
                simulation.Native.remove(Native);
                simulation.bodies.Remove(this);
            }
            base.OnDestroy();
        }

        internal void SyncUnityTransform()
        {
            transform.position = Native.getPosition().ToHandedVector3();
            transform.rotation = Native.getRotation().ToHandedQuaternion();
        }
    }

    [System.Serializable]
    public struct RangeReal
    {
        public float Min, Max;
        public RangeReal(float min, float max) { Min = min; Max = max; }
    }

    public class ShapeMaterial : ScriptAsset
    {
        public agx.Material Native { get; private set; }
        protected override bool Initialize()
        {
            Native = new agx.Material(name);
            return true;
        }
    }

    public class ContactMaterial : ScriptAsset
    {
        public float AdhesiveForce { get; set; }
        public float AdhesiveOverlap { get; set; }
    }

    public class DeformableTerrainMaterial : ScriptAsset { }

    public class MergeSplitProperties : ScriptComponent
    {
        public bool EnableMerge { get; set; }
        public bool EnableSplit { get; set; }
    }

    public class CollisionGroupEntry
    {
        public string Tag { get; set; } = "";
    }

    public class CollisionGroups : ScriptComponent
    {
        public List<CollisionGroupEntry> Groups { get; } = new List<CollisionGroupEntry>();
    }
}
