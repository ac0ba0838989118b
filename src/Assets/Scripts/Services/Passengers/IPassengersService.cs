/*
 * Passenger service contract: events for stop and unboarding requests, plus calls to request a
 * stop, send a passenger to wait, or reset.
 */
using System;

namespace TellaDor.Services.Passengers
{
    public interface IPassengersService : ISceneService
    {
        event Action<PassengerType> OnUnboardPassengersRequest;
        event Action<PassengerType> OnReleaseUnboardPassengersRequest;
        event Action<PassengerType> OnUnboardingCompleted;
        event Action OnReleaseAllPassengersRequests;

        void RequestBusStop(PassengerType passengerType);

        void UploadRequested(PassengerType passengerType);

        void ResetAll();
    }
}
