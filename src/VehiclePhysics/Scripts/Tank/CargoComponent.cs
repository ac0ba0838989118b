/*
 * Keeps one concrete Cargo component on the same GameObject, picks its subclass from
 * settings.type, and passes load, fill, position, viscosity and query calls on to it. The
 * component also stores the last fill fraction and a running mean of requested fills.
 * InjectDependencies must run first: it stores the vehicle base that CreateCargo hands to
 * cargo.Init, reads the rigidbody mass as tare, and creates the mean used by SetLoadPercentage.
 * The cargo's OnLoadChanged is re-raised through this component's own event. Most setters do
 * nothing while settings.hasCargo is false.
 */
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using VehiclePhysics;
using System.Collections.Generic;
using System;

namespace VehicleDynamics
{
    [DisallowMultipleComponent]
    public class CargoComponent : BaseVehicleComponent, ICargo, ISerializedSettingsReceiver
    {
        /// <summary>
        /// Concrete cargo chosen by CreateCargo; it stays null until CreateCargo runs with
        /// settings.hasCargo true, which is the case the null-guarded getters fall back on.
        /// </summary>
        Cargo cargo;

        VehicleBase vehicleBase;
        Rigidbody vehicleRb;
        /// <summary>
        /// Rigidbody mass read once at injection, before any cargo mass counts; WholeWeight adds
        /// cargo.Mass to it, e.g. tare 12000 plus cargo mass 3000 gives 15000.
        /// </summary>
        float tare;
        public Cargo.Type Type { get { return cargo.CargoType; } }

        public event Action OnLoadChanged;
        public float Tare { get { return tare; } }

        public float WholeWeight
        {
            get
            {
                // Reports 0 until injection has cached the rigidbody, and only the tare while no
                // cargo exists.
                if (vehicleRb == null)
                    return 0f;
                if (cargo == null)
                    return tare;
                return tare + cargo.Mass;
            }
        }

        public float LoadingChangeTime
        {
            get
            {
                if (cargo == null)
                    return 0f;
                return cargo.LOAD_CHANGING_TIME;
            }
        }

        public float LoadWeight
        {
            get
            {
                if (cargo == null)
                    return 0f;
                return cargo.Mass;
            }
        }

        /// <summary>
        /// Last fill fraction passed to SetLoad or SetLoadPercentage; CreateCargo pushes it into a
        /// newly created cargo so a replaced cargo starts at the same fill.
        /// </summary>
        float percentage;
        public float LoadPercentage
        {
            get
            {
                return percentage;
            }
        }

        public Cargo.LoadPosition LateralPosition
        {
            get
            {
                if (cargo == null)
                    return Cargo.LoadPosition.Middle;
                return cargo.LateralPosition;
            }
        }

        public Cargo.LoadPosition VerticalPosition
        {
            get
            {
                if (cargo == null)
                    return Cargo.LoadPosition.Middle;
                return cargo.VerticalPosition;
            }
        }

        public Cargo.LoadPosition LongitudinalPosition
        {
            get
            {
                if (cargo == null)
                    return Cargo.LoadPosition.Middle;
                return cargo.LongitudinalPosition;
            }
        }

        public Cargo.ViscosityMode Viscosity { get { return cargo.Viscosity; } }

        public float Payload { get {return cargo.Payload;} }

        /// <summary>
        /// Receives every SetLoadPercentage request as a 0 to 100 value, including requests that
        /// leave the fill unchanged; AverageLoadPercent returns its Mean as cached after the last
        /// request.
        /// </summary>
        private TinyMean mean;
        float _meanLoadPercentage ;
        public float AverageLoadPercent()
        {
            return _meanLoadPercentage;
        }


        public bool IsLoadChanging { get { return cargo.IsLoadChanging; } }

        /// <summary>
        /// When true, the cargo is built during injection; otherwise it is built only when
        /// ApplySettings arrives.
        /// </summary>
        public bool createWhenVehicleReady;

        public Cargo.Settings settings;

        /// <summary>
        /// Maps each Cargo.Type to the component class to add; it is rebuilt on every CreateCargo,
        /// and Bucket maps to SolidCargo.
        /// </summary>
        Dictionary<Cargo.Type, Type> typeToComponent;

        public override void InjectDependencies(IContainer container)
        {
            base.InjectDependencies(container);
            // The container must yield a Vehicle whose VehicleBase has a cached rigidbody, because
            // its mass becomes the tare right here.
            vehicleBase = container.GetVehicleComponent<Vehicle>().VehicleBase;
            vehicleRb = vehicleBase.cachedRigidbody;
            tare = vehicleRb.mass;
            mean = new TinyMean();
            if(createWhenVehicleReady)
            {
                CreateCargo();
            }
        }

        /// <summary>
        /// Order matters: the component is obtained or replaced, Init receives the vehicle, the
        /// settings are applied, the event is subscribed, and only then is the stored load pushed.
        /// </summary>
        void CreateCargo()
        {
            if (!settings.hasCargo)
                return;
            
            InitTypeToComponentDictionary();
            cargo = AddOrGetComponentAndDestroyOther(settings.type);

            cargo.Init(vehicleBase);
            cargo.ApplySettings(settings);
            cargo.OnLoadChanged += OnCargoLoadChanged;
            // Resets all three load positions to Middle, whatever positions the previous cargo
            // held.
            SetLoad(percentage, Cargo.LoadPosition.Middle, Cargo.LoadPosition.Middle, Cargo.LoadPosition.Middle);
        }

        void InitTypeToComponentDictionary()
        {
            typeToComponent = new Dictionary<Cargo.Type, Type>()
            {
                {Cargo.Type.Vehicle, typeof(VehicleCargo) },
                {Cargo.Type.Liquid, typeof(LiquidCargo) },
                {Cargo.Type.Bucket, typeof(SolidCargo) },
                {Cargo.Type.PhysicParticles, typeof(ParticlesCargo) },
            };
        }
        /// <summary>
        /// Keeps an existing Cargo whose type already matches. Otherwise it replaces it, e.g. an
        /// existing LiquidCargo with a requested Bucket is disabled and destroyed, and a SolidCargo
        /// is added.
        /// </summary>
        private Cargo AddOrGetComponentAndDestroyOther(Cargo.Type cargoType)
        {
            // The dictionary indexer throws KeyNotFoundException for any Cargo.Type outside the
            // four entries.
            var type = typeToComponent[cargoType];
            var elected = GetComponent<Cargo>();

            if(elected != null)
            {
                if (elected.CargoType == cargoType)
                    return elected;
                // Unity defers Destroy to the end of the frame, so disabling first stops the old
                // cargo from updating while it and the new one coexist.
                elected.enabled = false;
                Destroy(elected);
            }

            elected = gameObject.AddComponent(type) as Cargo;
            return elected;
        }

        /// <summary>
        /// Stores the settings and rebuilds the cargo, possibly with a different component type;
        /// the public overload below unwraps CargoSettings into this.
        /// </summary>
        private void ApplySettings(Cargo.Settings s)
        {
            settings = s;
            CreateCargo();
        }

        public void ApplySettings(ISerializedSettings s)
        {
            ApplySettings(s.CargoSettings);
        }

        /// <summary>
        /// Keeps the current cargo component and only reapplies settings to it, so a changed
        /// settings.type has no effect and the cargo must already exist.
        /// </summary>
        public void Reconfigure(Cargo.Settings s)
        {
            settings = s;
            cargo.ApplySettings(settings);
        }

        /// <summary>
        /// Stores the percentage as given without clamping, and without feeding the mean.
        /// </summary>
        public void SetLoad(float percentage, Cargo.LoadPosition lateral, Cargo.LoadPosition vertical, Cargo.LoadPosition longitudinal)
        {
            if(!settings.hasCargo)
                return;
            this.percentage = percentage;   
            cargo.SetLoad(percentage, lateral, vertical, longitudinal);
        }

        public void SetLoadPercentage(float percentage)
        {
            if(!settings.hasCargo)
                return;

            // The value is clamped before it is recorded, e.g. 1.3 becomes 1 and adds 100 to the
            // mean, and 0.4 adds 40.
            percentage = Mathf.Clamp01(percentage);
            mean.Add(percentage * 100);
            _meanLoadPercentage = mean.Mean;   
            // A repeated value still counts in the mean but does not restart the cargo's fill
            // change.
            if (percentage == this.percentage)
                return;
            
            this.percentage = percentage;
            cargo.SetFillLevel(percentage);
        }
        /// <summary>
        /// Requires a created cargo and leaves the stored percentage as it was.
        /// </summary>
        public void EmptySuddenly()
        {
             cargo.EmptySuddenly();
        }

        /// <summary>
        /// Goes through SetLoadPercentage, so the sum is clamped, e.g. 0.9 plus 0.3 gives 1.
        /// </summary>
        public void IncreaseLoadPercentage(float delta)
        {
            SetLoadPercentage(percentage + delta);
        }

        public void SetLateralPosition(Cargo.LoadPosition newPos)
        {
            if(!settings.hasCargo)
                return;
            cargo.SetLateralPosition(newPos);
        }

        public void SetViscosity(Cargo.ViscosityMode viscosity)
        {
            if(!settings.hasCargo)
                return;
            cargo.SetViscosity(viscosity);
        }

        public void Reposition(Vector3 position, Quaternion rotation)
        {
            if (!settings.hasCargo)
                return;
            cargo.Reposition(position, rotation);
        }

        public void SetVerticalPosition(Cargo.LoadPosition newPos)
        {
            if (!settings.hasCargo)
                return;
            cargo.SetVerticalPosition(newPos);
        }

        public void SetLongitudinalPosition(Cargo.LoadPosition newPos)
        {
            if (!settings.hasCargo)
                return;
            cargo.SetLongitudinalPosition(newPos);
        }

        public bool IsFull()
        {
            return cargo.IsFull();
        }

        public bool IsEmpty()
        {
            return cargo.IsEmpty();
        }

        public float FillLevel()
        {
            return cargo.GetFillLevel();
        }

        #region PRIVATE METHODS

        /// <summary>
        /// Re-raises the cargo's event to this component's subscribers, if there are any.
        /// </summary>
        void OnCargoLoadChanged()
        { 
            if(OnLoadChanged!=null)
                OnLoadChanged();
        }

        /// <summary>
        /// Unsubscribes so the cargo's event no longer holds a delegate to this destroyed
        /// component.
        /// </summary>
        private void OnDestroy()
        {
            if(cargo!=null)
                cargo.OnLoadChanged -= OnCargoLoadChanged;
        }
        #endregion
    }
}
