using UnityEngine;

namespace TellaDor.Services.Passengers
{
    /// <summary>A passenger of the scenery's bus stops, and its kind.</summary>
    public class PassengerDescriptor : MonoBehaviour
    {
        public PassengerType _passengerType;
    }
}
