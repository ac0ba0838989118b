/*
 * Tags a vehicle object with its traffic id and tells whether that id is one of the emergency
 * kinds.
 */
using UnityEngine;

namespace VehicleFactory
{
	public class TrafficVehicleType : MonoBehaviour 
    {
        public TrafficVehicleInfo.Id VehicleInfo;
        public bool IsEmergencyVehicle()
        {
            // An enum's GetHashCode gives its int value, so IsDefined checks for 10, 11 or 12:
            // Police (10) returns true, Taxi (8) false.
            return System.Enum.IsDefined(typeof(TrafficVehicleInfo.EmergencyVehicles), VehicleInfo.GetHashCode());
        }
	}
}
