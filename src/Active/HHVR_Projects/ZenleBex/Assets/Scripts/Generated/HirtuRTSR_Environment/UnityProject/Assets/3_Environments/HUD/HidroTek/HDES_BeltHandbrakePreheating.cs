/*
 * Holds three indicator images for belt, handbrake and preheating.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_BeltHandbrakePreheating : AbstractHComponentDescriptor
    {
        public Image Belt;

        public Image Handbrake;

        public Image Preheating;
    }
}
