/*
 * Holds servo, horn, finTruck and chain Images, two chain percentage texts and a PanelDimensions
 * value; no methods.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_Excavator_Controls : AbstractHComponentDescriptor
    {
        /// <summary>
        /// Pair of maximum X and Y values, serializable so it can be set in the inspector;
        /// HDES_PI_140_Servos reuses it.
        /// </summary>
        [Serializable]
        public struct PanelDimensions
        {
            public float maxX;

            public float maxY;
        }

        public Image lServo;

        public Image rServo;

        public Image horn;

        public Image finTruck;

        public Image lChain;

        public Image rChain;

        public TextMeshProUGUI leftChainPercentageText;

        public TextMeshProUGUI rightChainPercentageText;

        public PanelDimensions panelDimensions;
    }
}
