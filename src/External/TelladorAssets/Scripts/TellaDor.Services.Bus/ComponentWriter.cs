/*
 * Generic base for bus writers that each copy one vehicle component onto the data bus. Create
 * finds the component inside a vehicle and wraps it in the concrete writer; CreateWithFirstFound
 * tries user vehicles in order and keeps the first match.
 */
using TellaDor.Vehicles;
using System.Collections.Generic;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public abstract class ComponentWriter<TComponent, TClass> 
        where TComponent : class
        where TClass : ComponentWriter<TComponent, TClass>, new()
    {
        protected TComponent component;
        protected IDataBusService bus;

        protected virtual void Inject(IDataBusService bus, TComponent component)
        {
            this.component = component;
            this.bus = bus;
        }

        /// <summary>
        /// Returns null when the vehicle lacks the component. The fields are set only through
        /// Inject, so a writer made with plain new has no bus or component.
        /// </summary>
        public static TClass Create(IDataBusService bus, IVehicle vehicle)
        {
            TComponent component = vehicle.GetInteriorComponent<TComponent>();
            if (component == null)
                return null;

            var cw = new TClass();
            cw.Inject(bus, component);
            return cw;
        }

        public static TClass CreateWithFirstFound(IDataBusService bus, IEnumerable<IUserVehicle> userVehicles)
        {
            foreach (IUserVehicle userVehicle in userVehicles)
            {
                TClass cw = Create(bus, userVehicle.Dynamics);
                if (cw != null)
                    return cw;
            }
            // Reached when the sequence is empty or no vehicle has the component.
            return null;
        }

    }
    
}
