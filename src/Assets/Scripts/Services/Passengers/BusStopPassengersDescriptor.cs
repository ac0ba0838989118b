using UnityEngine;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// A bus stop of the scenery: its passengers (under it) and its area, a trigger that tells whether the trainee's
    /// bus (the collider tagged Player) is in it.
    /// </summary>
    public class BusStopPassengersDescriptor : MonoBehaviour
    {
        public bool IsBusInside { get; private set; }

        public PassengerDescriptor[] Passengers => GetComponentsInChildren<PassengerDescriptor>(true);

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player")) IsBusInside = true;
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.CompareTag("Player")) IsBusInside = false;
        }
    }
}
