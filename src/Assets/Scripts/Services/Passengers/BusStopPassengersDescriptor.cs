/*
 * A bus stop's trigger. IsBusInside follows Player-tagged colliders entering and leaving.
 * Passengers returns every PassengerDescriptor below the stop, including inactive ones, on each
 * read.
 */
using UnityEngine;

namespace TellaDor.Services.Passengers
{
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
