/*
 * Abstract base for cargo kinds. Subclasses supply type, payload, mass, rigidbody, fill level and
 * the load setup. The base stores viscosity and the three load positions, which default to the
 * medium or middle value. Subclasses raise OnLoadChanged through FireOnLoadChanged; fill level 1
 * counts as full and 0 as empty.
 */
using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public abstract class Cargo : MonoBehaviour
    {
        public enum Type
        {
            Vehicle,
            Liquid,
            Bucket,
            PhysicParticles,
        }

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

        public float LOAD_CHANGING_TIME = 2f;

        private ViscosityMode viscosity = ViscosityMode.Medium;

        public event Action OnLoadChanged;

        public abstract Type CargoType { get; }

        public abstract float Payload { get; }

        /// <summary>
        /// Write-only: subclasses decide how a payload is applied, and it is read back through
        /// Payload.
        /// </summary>
        public abstract float SetPayload { set; }

        public abstract float Mass { get; }

        public abstract Rigidbody CargoBody { get; }

        /// <summary>
        /// Only subclasses set this.
        /// </summary>
        public bool IsLoadChanging { get; protected set; }

        public LoadPosition LateralPosition { get; private set; } = LoadPosition.Middle;

        public LoadPosition VerticalPosition { get; private set; } = LoadPosition.Middle;

        public LoadPosition LongitudinalPosition { get; private set; } = LoadPosition.Middle;

        /// <summary>
        /// Virtual so a subclass can report its own viscosity; the base returns what SetViscosity
        /// last stored.
        /// </summary>
        public virtual ViscosityMode Viscosity { get { return viscosity; } }

        public abstract void Init(VehicleBase vehicleBase);

        public abstract void ApplySettings(Settings settings);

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

        /// <summary>
        /// The base position setters only store the value and raise no event; raising OnLoadChanged
        /// is left to subclasses.
        /// </summary>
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
            // A level at or above 1 is full, so 1.2 also counts; IsEmpty likewise takes 0 or
            // below.
            return GetFillLevel() >= 1f;
        }

        public bool IsEmpty()
        {
            return GetFillLevel() <= 0f;
        }

        protected void FireOnLoadChanged()
        {
            // A C# event can only be invoked inside its declaring class, so subclasses go through
            // this method.
            OnLoadChanged?.Invoke();
        }
    }
}
