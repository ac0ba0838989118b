/*
 * Runs passengers getting on and off the main vehicle at bus stops, frame by frame.
 * InitializeInScene finds the scene's stops and sets handicapped passengers' animators. Each Tick
 * reads the passenger buttons and then finds the stop where the vehicle stands. A vehicle stands
 * when it is inside a stop's trigger at under 1 km/h. Tick acts only when that stop changes.
 * Arriving turns pending stop requests into unboarding and hides the waiting passengers at that
 * stop, who have boarded. Leaving reports each unboarding type as completed. Requests move
 * unboardRequests → unboarding → completed, and waiting passengers leave the scene at their stop.
 * ResetAll clears all of this and brings every passenger back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Sensor;
using Zenject;

namespace TellaDor.Services.Passengers
{
    public class PassengersService : AbstractService, IPassengersService, ITickable
    {
        private const string LogTag = "PassengersService";
        /// <summary>
        /// The absolute speed is compared, so reversing counts too. Example: 0.6 km/h stands, while
        /// -1.2 km/h does not.
        /// </summary>
        private const float StandingSpeedInKmPerHour = 1f;
        private static readonly int IdleId = Animator.StringToHash("Idle");
        private static readonly int WaitingId = Animator.StringToHash("Waiting");

        [Inject] private IVehicleService vehicleService;
        [Inject] private IInputService inputService;

        /// <summary>
        /// Holds at most one entry per type. The entries move into unboarding at the next stop
        /// where the bus stands.
        /// </summary>
        private readonly List<PassengerType> unboardRequests = new List<PassengerType>();
        /// <summary>
        /// Types getting off at the current stop. The list is emptied and reported when the bus
        /// leaves.
        /// </summary>
        private readonly List<PassengerType> unboarding = new List<PassengerType>();
        /// <summary>
        /// Passengers sent to wait. Each is removed and deactivated when the bus stands at its own
        /// stop.
        /// </summary>
        private readonly List<PassengerDescriptor> waiting = new List<PassengerDescriptor>();
        /// <summary>
        /// Empty rather than null until InitializeInScene, so queries and ResetAll find no stops.
        /// </summary>
        private BusStopPassengersDescriptor[] busStops = new BusStopPassengersDescriptor[0];
        private BusStopPassengersDescriptor currentStop;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public event Action<PassengerType> OnUnboardPassengersRequest;
        public event Action<PassengerType> OnReleaseUnboardPassengersRequest;
        public event Action<PassengerType> OnUnboardingCompleted;
        public event Action OnReleaseAllPassengersRequests;

        public PassengersService(ServiceHelper serviceHelper) : base(serviceHelper)
        {
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            busStops = UnityEngine.Object.FindObjectsOfType<BusStopPassengersDescriptor>();
            foreach (PassengerDescriptor passenger in busStops.SelectMany(stop => stop.Passengers))
            {
                if (passenger._passengerType == PassengerType.Handicapped)
                {
                    passenger.GetComponent<PassengerAnimationController>()?.SetHandicapped();
                }
            }
            Debug.Log(LogTag + " " + busStops.Length + " bus stops: " + string.Join(", ", busStops.Select(stop => stop.name + " (" + stop.Passengers.Length + " passengers)")));
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void FinalizeInScene()
        {
            busStops = new BusStopPassengersDescriptor[0];
            unboardRequests.Clear();
            unboarding.Clear();
            waiting.Clear();
            currentStop = null;
            IsServiceReady = false;
        }

        public void OnExerciseEndInScene()
        {
        }

        public void RequestBusStop(PassengerType passengerType)
        {
            // A repeated request for the same type is ignored and raises no event.
            if (unboardRequests.Contains(passengerType))
            {
                return;
            }
            unboardRequests.Add(passengerType);
            Debug.Log(LogTag + " A " + passengerType + " passenger asks for a stop");
            OnUnboardPassengersRequest?.Invoke(passengerType);
        }

        public void UploadRequested(PassengerType passengerType)
        {
            // Takes the first match across stops in FindObjectsOfType order: the right type, still
            // active (not boarded) and not already waiting. Example: stop A has two Common
            // passengers. The first press picks one, the second picks the other, and the third
            // finds none and warns.
            PassengerDescriptor passenger = busStops.SelectMany(stop => stop.Passengers)
                .FirstOrDefault(p => p._passengerType == passengerType && p.gameObject.activeInHierarchy && !waiting.Contains(p));
            if (passenger == null)
            {
                Debug.LogWarning(LogTag + " No bus stop has a " + passengerType + " passenger to wait for the bus");
                return;
            }
            waiting.Add(passenger);
            passenger.GetComponent<PassengerAnimationController>()?.PlayInFixedTime(WaitingId, 0f);
            Debug.Log(LogTag + " A " + passengerType + " passenger waits for the bus at " + passenger.GetComponentInParent<BusStopPassengersDescriptor>().name);
        }

        public void ResetAll()
        {
            unboardRequests.Clear();
            unboarding.Clear();
            waiting.Clear();
            currentStop = null;
            foreach (PassengerDescriptor passenger in busStops.SelectMany(stop => stop.Passengers))
            {
                // Boarded passengers were deactivated, so this brings them back. Their animators
                // restart at Idle.
                passenger.gameObject.SetActive(true);
                passenger.GetComponent<PassengerAnimationController>()?.PlayInFixedTime(IdleId, 0f);
            }
            Debug.Log(LogTag + " Every request released, every passenger back at its stop");
            OnReleaseAllPassengersRequests?.Invoke();
        }

        public void Tick()
        {
            if (!IsServiceReady)
            {
                return;
            }
            // Buttons are read first, so a request made on the frame the bus arrives is counted at
            // that arrival.
            ReadPassengersButtons();
            BusStopPassengersDescriptor stop = StopWhereTheBusStands();
            // Staying at the same stop, or staying away from all stops, does nothing. A request
            // made while standing therefore waits for the next arrival.
            if (stop == currentStop)
            {
                return;
            }
            // Stopping again inside the same trigger, after moving off, counts as leaving and then
            // arriving.
            if (currentStop != null)
            {
                LeaveStop();
            }
            currentStop = stop;
            if (stop != null)
            {
                StandAtStop(stop);
            }
        }

        private void ReadPassengersButtons()
        {
            if (inputService.GetButtonDown(RewiredActions.Passenger_StopRequestedByCommon)) RequestBusStop(PassengerType.Common);
            if (inputService.GetButtonDown(RewiredActions.Passenger_StopRequestedByHandicapped)) RequestBusStop(PassengerType.Handicapped);
            if (inputService.GetButtonDown(RewiredActions.Passenger_UploadRequestedByCommon)) UploadRequested(PassengerType.Common);
            if (inputService.GetButtonDown(RewiredActions.Passenger_UploadRequestedByHandicapped)) UploadRequested(PassengerType.Handicapped);
            if (inputService.GetButtonDown(RewiredActions.Passenger_ReleasePassengersRequests)) ResetAll();
        }

        private BusStopPassengersDescriptor StopWhereTheBusStands()
        {
            ISensorController sensor = vehicleService.MainVehicle?.GetInteriorComponent<ISensorController>();
            // With no main vehicle or no speed sensor, the bus is never standing at a stop.
            if (sensor == null || Mathf.Abs(sensor.SpeedInKmPerHour) >= StandingSpeedInKmPerHour)
            {
                return null;
            }
            // The first stop whose trigger holds the Player is used, even if more than one does.
            return busStops.FirstOrDefault(stop => stop != null && stop.IsBusInside);
        }

        private void StandAtStop(BusStopPassengersDescriptor stop)
        {
            unboarding.AddRange(unboardRequests);
            unboardRequests.Clear();
            // The parent lookup includes inactive objects. Destroyed passengers are dropped by the
            // null check.
            List<PassengerDescriptor> boarding = waiting.Where(p => p != null && p.GetComponentInParent<BusStopPassengersDescriptor>(true) == stop).ToList();
            foreach (PassengerDescriptor passenger in boarding)
            {
                waiting.Remove(passenger);
                passenger.gameObject.SetActive(false);
            }
            Debug.Log(LogTag + " The bus stands at " + stop.name + ": " + boarding.Count + " passengers get on; the passengers that asked for the stop get off: " + string.Join(", ", unboarding));
            foreach (PassengerType passengerType in unboarding)
            {
                OnReleaseUnboardPassengersRequest?.Invoke(passengerType);
            }
        }

        private void LeaveStop()
        {
            Debug.Log(LogTag + " The bus leaves " + currentStop.name);
            // The list is copied and cleared before the events fire, so handlers see unboarding
            // already empty.
            List<PassengerType> completed = new List<PassengerType>(unboarding);
            unboarding.Clear();
            foreach (PassengerType passengerType in completed)
            {
                OnUnboardingCompleted?.Invoke(passengerType);
            }
        }
    }
}
