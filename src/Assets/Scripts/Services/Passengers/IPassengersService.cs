using System;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// The bus's passengers: those aboard ask for a stop, those at the scenery's bus stops ask the bus to take them;
    /// the requests are released when the bus stands at a stop, and the unboarding completes when it leaves.
    /// </summary>
    public interface IPassengersService : ISceneService
    {
        event Action<PassengerType> OnUnboardPassengersRequest;
        event Action<PassengerType> OnReleaseUnboardPassengersRequest;
        event Action<PassengerType> OnUnboardingCompleted;
        event Action OnReleaseAllPassengersRequests;

        /// <summary>A passenger aboard asks for a stop.</summary>
        void RequestBusStop(PassengerType passengerType);

        /// <summary>A passenger at a bus stop waits for the bus to get on.</summary>
        void UploadRequested(PassengerType passengerType);

        /// <summary>Every request released, every passenger back at its stop.</summary>
        void ResetAll();
    }
}
