/*
 * Holds one Image for the hand accelerator and declares no methods beyond its descriptor base.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_MachineryHandAccelerator : AbstractHComponentDescriptor
    {
        public Image HandAccelerator;
    }
}
