/*
 * Gathers references for a cycles panel: labels and an image for the current subcycle, labels for
 * the current dumper cycle, a CATTopDegrees label, and three GameObjects each for subcycles and
 * cycles, named GO, GOPool and GOContent. No methods act on them here.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;


namespace TellaDor.HUD
{
    public class HDES_PI_Minesim_Cycles : AbstractHComponentDescriptor
    {

        public TextMeshProUGUI actualSubcycleNum;
        public TextMeshProUGUI actualSubcycleTime;
        public TextMeshProUGUI actualSubcyclePercentage;
        public TextMeshProUGUI actualSubcycleTons;
        public Image actualSubcycleImage;
        public TextMeshProUGUI actualDumperNum;
        public TextMeshProUGUI actualCycleTime;
        public TextMeshProUGUI actualCycleTons;
        public TextMeshProUGUI actualCycleKM;
        public TextMeshProUGUI actualCycleKMH;

        public GameObject subcycleGO;
        public GameObject cycleGO;

        /// <summary>
        /// Each kind has three GameObject slots, and nothing in this class links them, so they pair
        /// up by name only.
        /// </summary>
        public GameObject subcycleGOPool;
        public GameObject cycleGOPool;

        public GameObject subcycleGOContent;
        public GameObject cycleGOContent;

        public TextMeshProUGUI CATTopDegrees;
    }

}
