/*
 * Base for every vehicle fault: subclasses apply their effect in Break and undo it in Repair,
 * while this class keeps the broken flag and raises the events. Setup must run first to bind the
 * vehicle. Break and Repair only act when enabled is true and the flag is in the opposite state,
 * so a repeated call raises no second event.
 */
using System;
using TellaDor.Vehicles;
using Zenject;

namespace VehicleDynamics.Breakdown
{
    [Serializable]
    public abstract class Breakdown
    {
        public abstract Id Id { get; }
		    public abstract string Locution { get;}
        public bool isBrokenDown { get; protected set; }
        public bool IsBrokenDown => isBrokenDown;
        [field:NonSerialized]
        public event System.Action onBreakDown;
	      [field:NonSerialized] 
		    public event System.Action onRepair;
        [field:NonSerialized]
        public event System.Action<Breakdown> OnBreakDown;
        [field:NonSerialized]
        public event System.Action<Breakdown> OnRepair;
        public IUserVehicle vehicle { get; private set; }
        [NonSerialized] 
        [Inject]
        protected VehiclesHub vehiclesHub;
        /// <summary>
        /// Subclasses clear this in Setup when a required component is missing, which turns Break
        /// and Repair here into no-ops.
        /// </summary>
        [NonSerialized]
        public bool enabled = true;
        
        public virtual void Setup(IUserVehicle userVehicle)
        {
            vehicle = userVehicle;
        }

        public virtual void Break()
        {
            if (!enabled || isBrokenDown)
                return;
            isBrokenDown = true;
            FireOnBreakDown();
        }

        public virtual void Repair()
        {
            if (!enabled || !isBrokenDown)
                return;
            isBrokenDown = false;
            FireOnRepair();
        }

        public virtual void Dispose()
        {
	        
        }
        

        /// <summary>
        /// The parameterless event is raised before the one that carries this instance.
        /// </summary>
        protected void FireOnBreakDown() { onBreakDown?.Invoke(); OnBreakDown?.Invoke(this); }
        protected void FireOnRepair() { onRepair?.Invoke(); OnRepair?.Invoke(this); }
    }
}
