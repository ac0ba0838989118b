/*
 * Holds one ImagesArray for engine heating and adds no methods to AbstractHComponentDescriptor.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_GP_EngineHeatingByImage : AbstractHComponentDescriptor
    {
        public ImagesArray engineHeatingImages;
    }
}
