/*
 * Mirrors the door collections of the main vehicle and its trailers onto the data bus. Create
 * gathers every collection it finds and builds a writer only when at least one exists. The
 * constructor subscribes to each collection's toggle and close-failure events and pushes an
 * initial state at once. The event handlers refresh the flattened Doors array and the
 * DoorCloseFailed flag, while Write, called separately, publishes front, blocked and back-door
 * summaries. Dispose removes the handlers and then nulls the arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class DoorsWriter : IBusWriter
    {
        private IDataBusService bus;
        private IDoorCollection doorsOfMainVehicle;
        private IDoorCollection[] doorsOfTrailers;
        private IDoorCollection[] allDoors;
        private bool[] doorsState;
        
        /// <summary>
        /// Returns null when neither the main vehicle nor any trailer has an IDoorCollection, so
        /// callers must check the result. The main vehicle's collection goes only into the full
        /// list, and each trailer's goes into both lists.
        /// </summary>
        public static DoorsWriter Create(IDataBusService bus, IVehicleService vehicleService)
        {
            var listOfTrailerDoors = new List<IDoorCollection>();
            var listOfDoors = new List<IDoorCollection>();
            
            var doorsOfMainVehicle = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IDoorCollection>();

            if (doorsOfMainVehicle != null)
            {
                listOfDoors.Add(doorsOfMainVehicle);
            }
            
            foreach (var vehicle in vehicleService.Trailers)
            {
                var doorsOfVehicle = vehicle.Dynamics.GetInteriorComponent<IDoorCollection>();
                
                if (doorsOfVehicle != null)
                {
                    listOfDoors.Add(doorsOfVehicle);
                    listOfTrailerDoors.Add(doorsOfVehicle);
                }
            }

            if (listOfDoors.Count > 0)
            {
                // The local allDoors holds only trailer collections and is passed into the
                // constructor's doorsOfTrailers parameter, while the local doorsOfTrailers holds
                // every collection and is passed as allDoors, so the fields end up matching their
                // names.
                var allDoors = listOfTrailerDoors.ToArray();
                var doorsOfTrailers = listOfDoors.ToArray();
                
                listOfTrailerDoors.Clear();
                listOfDoors.Clear();

                listOfTrailerDoors = null;
                listOfDoors = null;

                return new DoorsWriter(bus,
                                       doorsOfMainVehicle,
                                       allDoors,
                                       doorsOfTrailers);
            }

            return null;
        }
        
        public DoorsWriter(IDataBusService bus,
                           IDoorCollection doorsOfMainVehicle,
                           IDoorCollection[] doorsOfTrailers,
                           IDoorCollection[] allDoors)
        {
            this.bus = bus;
            this.doorsOfMainVehicle = doorsOfMainVehicle;
            this.doorsOfTrailers = doorsOfTrailers;
            this.allDoors = allDoors;
            
            // The array is sized from each collection's Count, but UpdateDoorsState fills it from
            // DoorsState, so the two must agree in length for the fill to stay in range; for
            // example, collections of 2 and 3 doors give 5 slots.
            int doorsCount = allDoors.Sum(collection => collection.Count);
            
            doorsState = new bool[doorsCount];

            foreach (var doors in allDoors)
            {
                doors.OnDoorToggled += OnDoorToogle;
                doors.OnCloseFailed += OnCloseFailed;
            }

            // Seeds the bus before any door event fires; index 0 also makes it write
            // IsTrailerDoorOpen from this Door's IsOpen.
            OnDoorToogle(0, new Door(false));
        }

        private void OnCloseFailed(int index, Door door)
        {
            // Only sets the flag; OnDoorToogle clears it once no collection reports a failed
            // close.
            bus.Write(DataBusKey.DoorCloseFailed, true);
        }

        private void OnDoorToogle(int index, Door door)
        {
            UpdateDoorsState();
            
            if (!IsDoorsCloseFailed())
            {
                bus.Write(DataBusKey.DoorCloseFailed, false);
            }
            
            bus.Write(DataBusKey.Doors, doorsState);

            // IsTrailerDoorOpen is written only for toggles reported with index 0.
            if (index == 0)
            {
                bus.Write(DataBusKey.IsTrailerDoorOpen, door.IsOpen);
            }
        }

        private bool IsDoorsCloseFailed()
        {
            foreach (var collection in allDoors)
            {
                if (collection.DoorsCloseFailed.Any(x => x))
                {
                    return true;
                }
            }

            return false;
        }

        private void UpdateDoorsState()
        {
            // Copies collections in allDoors order, with the main vehicle first when present, so
            // slot positions depend on that order.
            int index = 0;
            
            foreach (var collection in allDoors)
            {
                foreach (bool state in collection.DoorsState)
                {
                    doorsState[index] = state;
                    index++;
                }
            }
        }

        public void Write()
        {
            bus.Write(DataBusKey.BusFrontDoor, doorsOfMainVehicle != null && doorsOfMainVehicle.IsMainDoorOpen());
            bus.Write(DataBusKey.BlockedDoor, doorsOfMainVehicle != null && (doorsOfMainVehicle.IsMainDoorBlocked || doorsOfMainVehicle.IsSecondaryDoorBlocked));
            WriteBackDoor();
        }

        private void WriteBackDoor()
        {
            // The main vehicle's secondary doors count only when it has more than one door;
            // otherwise the trailers decide.
            if (doorsOfMainVehicle != null && doorsOfMainVehicle.DoorsState.Count() > 1 && doorsOfMainVehicle.IsSecondaryDoorsOpen())
            {
                bus.Write(DataBusKey.BusBackDoors, true);
                return;
            }

            bool isBackDoorOpen = false;
            
            for (int i = 0; i < doorsOfTrailers.Length; i++)
            {
                IDoorCollection doors = doorsOfTrailers[i];
                
                for (int j = 0; j < doors.DoorsState.Length; j++)
                {
                    if (doors.DoorsState[j])
                    {
                        isBackDoorOpen = true;
                        // Leaves only this trailer's loop; the remaining trailers are still
                        // visited, which cannot undo a true result.
                        break;
                    }
                }
            }

            bus.Write(DataBusKey.BusBackDoors, isBackDoorOpen);
        }

        public void Dispose()
        {
            foreach (var doors in allDoors)
            {
                doors.OnDoorToggled -= OnDoorToogle;
                doors.OnCloseFailed -= OnCloseFailed;
            }

            doorsOfTrailers = null;
            allDoors = null;
        }
    }
}
