/*
 * Holds two odometer references of different types, a LedBikeKilometer and a
 * LedExtendedBikeKilometer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_BP_Odometers : AbstractHComponentDescriptor
    {
        public LedBikeKilometer DistanceTraveled;

        public LedExtendedBikeKilometer Odometer;
    }
}
