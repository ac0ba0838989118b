/*
 * Tags a passenger object with the type that PassengersService matches on.
 */
using UnityEngine;

namespace TellaDor.Services.Passengers
{
    public class PassengerDescriptor : MonoBehaviour
    {
        public PassengerType _passengerType;
    }
}
