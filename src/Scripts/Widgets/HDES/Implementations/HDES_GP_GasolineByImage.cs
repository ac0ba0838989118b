/*
 * Holds one ImagesArray for gasoline and adds no methods to AbstractHComponentDescriptor.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_GP_GasolineByImage : AbstractHComponentDescriptor
    {
        public ImagesArray gasolineImages;
    }
}
