/*
 * ScriptableObject asset holding a list of vehicle types; FormerlySerializedAs keeps data saved
 * under the old field name loading into allowedLanes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace TellaDor.Services.Infraction
{
    public class VehicleAllowedLanes : ScriptableObject
    {
        [FormerlySerializedAs("assignedTypes")] public List<TSLaneInfo.VehicleType> allowedLanes;
   
    }

}
