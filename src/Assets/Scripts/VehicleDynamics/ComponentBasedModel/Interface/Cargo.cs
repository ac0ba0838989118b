using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// The load that a vehicle carries (a liquid in a tank, a solid in a box or a bucket, particles, a vehicle on a
    /// platform). The vehicle's cargo manager adds the kind of cargo that its settings ask for, starts it with the
    /// physics vehicle and applies the settings to it; then it fills it, empties it and moves the load inside it.
    /// </summary>
    public abstract class Cargo : MonoBehaviour
    {
        public enum Type
        {
            Vehicle,
            Liquid,
            Bucket,
            PhysicParticles,
        }

        /// <summary>
        /// Where the load lies inside the cargo along one axis: low end, middle or high end of the axis.
        /// </summary>
        public enum LoadPosition
        {
            Inferior,
            Middle,
            Superior,
        }

        public enum ViscosityMode
        {
            Low,
            Medium,
            High,
        }

        /// <summary>
        /// The cargo of a vehicle as its data describes it: whether it has one, its kind, its payload in kilograms
        /// and the room of the load in the vehicle's local space (the middle, and the lower and upper bounds on each axis).
        /// </summary>
        [Serializable]
        public class Settings
        {
            public bool hasCargo;
            public Type type;
            public float payload;
            public Vector3 middle;
            public Vector2 width;
            public Vector2 height;
            public Vector2 length;
        }

        /// <summary>
        /// Seconds that a change of load takes.
        /// </summary>
        public float LOAD_CHANGING_TIME = 2f;

        private ViscosityMode viscosity = ViscosityMode.Medium;

        public event Action OnLoadChanged;

        public abstract Type CargoType { get; }

        /// <summary>
        /// Greatest mass of load, in kilograms.
        /// </summary>
        public abstract float Payload { get; }

        public abstract float SetPayload { set; }

        /// <summary>
        /// Mass of the load, in kilograms.
        /// </summary>
        public abstract float Mass { get; }

        public abstract Rigidbody CargoBody { get; }

        public bool IsLoadChanging { get; protected set; }

        public LoadPosition LateralPosition { get; private set; } = LoadPosition.Middle;

        public LoadPosition VerticalPosition { get; private set; } = LoadPosition.Middle;

        public LoadPosition LongitudinalPosition { get; private set; } = LoadPosition.Middle;

        public virtual ViscosityMode Viscosity { get { return viscosity; } }

        public abstract void Init(VehicleBase vehicleBase);

        public abstract void ApplySettings(Settings settings);

        /// <summary>
        /// Fills the cargo to a level (0 to 1) with the load at the given positions.
        /// </summary>
        public abstract void SetLoad(float fillLevel, LoadPosition lateral, LoadPosition vertical, LoadPosition longitudinal);

        public abstract void SetFillLevel(float newFillLevel);

        public abstract float GetFillLevel();

        public abstract void EmptySuddenly();

        public virtual void Reposition(Vector3 position, Quaternion rotation)
        {
        }

        public virtual void SetViscosity(ViscosityMode vM)
        {
            viscosity = vM;
        }

        public virtual void SetLateralPosition(LoadPosition newPos)
        {
            LateralPosition = newPos;
        }

        public virtual void SetVerticalPosition(LoadPosition newPos)
        {
            VerticalPosition = newPos;
        }

        public virtual void SetLongitudinalPosition(LoadPosition newPos)
        {
            LongitudinalPosition = newPos;
        }

        public bool IsFull()
        {
            return GetFillLevel() >= 1f;
        }

        public bool IsEmpty()
        {
            return GetFillLevel() <= 0f;
        }

        protected void FireOnLoadChanged()
        {
            OnLoadChanged?.Invoke();
        }
    }
}
