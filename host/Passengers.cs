/*
 * Sets up a bus stop with two passengers and logs the passengers' state as it changes. Install
 * places a trigger box as the stop, with a common and a handicapped passenger under it and a
 * wheelchair under the handicapped one, each carrying a fixed replay id, and then creates
 * PassengersLog. PassengersLog polls the container every frame and writes a line only when one of
 * its three readings changes: the stop requests, the perception or the driver.
 */
using System.Globalization;
using TellaDor.Services;
using TellaDor.Services.Passengers;
using TellaDor.Services.Registry;
using TellaDor.Services.Replay;
using TellaDor.Services.Telemetry;
using UnityEngine;

namespace Host
{
    public static class Passengers
    {
        public static void Install()
        {
            var stop = new GameObject("BusStop");
            stop.transform.position = new Vector3(0f, 0f, 12f);
            var area = stop.AddComponent<BoxCollider>();
            area.isTrigger = true;
            // The trigger is 10 m wide, 8 m high and 12 m deep around the stop's position, so it
            // spans z 6 to 18.
            area.size = new Vector3(10f, 8f, 12f);
            stop.AddComponent<BusStopPassengersDescriptor>();
            Passenger(stop, "CommonPassenger", PassengerType.Common, new Vector3(6f, 0f, 10f), 1001);
            var handicapped = Passenger(stop, "HandicappedPassenger", PassengerType.Handicapped, new Vector3(6f, 0f, 14f), 1002);
            var wheelchair = new GameObject("Wheelchair");
            wheelchair.transform.SetParent(handicapped.transform, false);
            wheelchair.AddComponent<PieceDescriptor>();
            MarkForReplay(wheelchair, 1003);
            new GameObject("PassengersLog").AddComponent<PassengersLog>();
        }

        // A scene object that the session records and the replay finds again by its id, which the scene sets
        static void MarkForReplay(GameObject go, int id)
        {
            go.AddComponent<ReplayIdentity>();
            var identity = go.AddComponent<RegistrableIdentity>();
            identity.registryTypes.Add(RegistryType.Replay);
            // The ids are fixed and distinct, 1001 to 1003, so each object has the same id in
            // every session.
            identity.InstanceID = id;
        }

        static GameObject Passenger(GameObject stop, string name, PassengerType type, Vector3 position, int id)
        {
            var passenger = new GameObject(name);
            passenger.transform.SetParent(stop.transform, false);
            // The position is set in world coordinates after parenting, so the stop's own position
            // does not offset it.
            passenger.transform.position = position;
            passenger.AddComponent<Animator>();
            passenger.AddComponent<PassengerAnimationController>();
            passenger.AddComponent<PassengerDescriptor>()._passengerType = type;
            MarkForReplay(passenger, id);
            return passenger;
        }
    }

    public class PassengersLog : MonoBehaviour
    {
        string lastRequests, lastDriver, lastPerception;

        void Update()
        {
            // Nothing is read until the orchestrator reports ready.
            if (Boot.Context == null || Boot.Context.Container.TryResolve<IOrchestrator>()?.OrchestratorReady != true)
                return;
            // The requests, where the passengers' service writes them on the live bus
            var telemetry = Boot.Context.Container.TryResolve<IPassengersService>() != null ? Boot.Context.Container.TryResolve<ITelemetryService>() : null;
            if (telemetry != null && telemetry.TryGetValue(TelemetryId.StopRequestedByCommon, out float common))
            {
                string handicapped = telemetry.TryGetValue(TelemetryId.StopRequestedByHandicapped, out float value) ? value.ToString(CultureInfo.InvariantCulture) : "none";
                Log(ref lastRequests, string.Format(CultureInfo.InvariantCulture, "stop requested by common {0}, by handicapped {1}", common, handicapped));
            }
            var perception = Boot.Context.Container.TryResolve<VehicleDynamics.IVehicleService>()?.MainVehicle?.PerceptionController;
            if (perception != null)
                Log(ref lastPerception, "the machine perceives through " + perception.GetType().Name + ", roofed " + perception.IsRoofed);
            // The trainee's view: the environment camera of the camera service's logic camera
            var cameras = Boot.Context.Container.TryResolve<IAWSCameraService>()?.MainLogicCamera?.EnvironmentCameras;
            // The driver is the UserBehavior on the first environment camera; with no cameras,
            // nothing is logged for the driver.
            var driver = cameras != null && cameras.Length > 0 ? cameras[0].GetComponent<UserBehavior>() : null;
            if (driver != null)
                Log(ref lastDriver, "driver's tiredness " + driver.Tiredness + ", breathalyzer " + driver.Breathalyzer);
        }

        static void Log(ref string last, string state)
        {
            // Each reading keeps its own last text, so one reading that changes is logged without
            // repeating the others.
            if (state == last)
                return;
            last = state;
            Debug.Log(string.Format(CultureInfo.InvariantCulture, "Passengers at {0:0.0} s: ", Time.time) + state);
        }
    }
}
