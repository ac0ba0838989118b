/*
 * Holds ten VehicleGroup entries, one per vehicle type: a truck, several bus variants, minibuses
 * and two snowplow setups. It also holds front and back door Images for buses and has no logic.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_TP_VehicleType: AbstractHComponentDescriptor
    {
        public VehicleGroup TruckSprite;
        public VehicleGroup RigidInterurbanBus;
        public VehicleGroup BiarticulatedUrbanBus;
        public VehicleGroup ArticulatedUrbanBus;
        public VehicleGroup RigidUrbanBus;
        public VehicleGroup MiniBus;
        public VehicleGroup MiniBusVan;
        public VehicleGroup SnowplowPusher;
        public VehicleGroup SnowplowPlow;
        public VehicleGroup RigidInterurbanBusWithTrailer;
        public Image BusFrontDoor;
        public Image BusBackDoor;
    }
}
