/*
 * Holds a truck loading icon and a load icon, with legacy load texts and two ton symbol texts,
 * under a Load inspector header.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_EH5000_Load : AbstractHComponentDescriptor
    {
        [Header("Load")]
        public Image truckLoadingIcon;

        public Text load;

        public Text tonsSymbol;

        public Image loadIcon;

        public Text unloadedTon;

        public Text tSymbol;
    }
}
