using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TellaDor.HUD.Services;

namespace TellaDor.HUD
{
    /// <summary>
    /// Controll the replay dle slider from a replay(left or right).
    /// </summary>
    public class HDES_Replay : AbstractHComponentDescriptor
    {
        /// <summary>
        /// Highlight linked with the HSlider button.
        /// </summary>
        public HSlider slider;

        /// <summary>
        /// Text associated with the highlight.
        /// </summary>
        public Text labelInformation;

        /// <summary>
        /// Play event for the replay.
        /// </summary>
        public HEventButton playButton;

        /// <summary>
        /// Pause event for the replay.
        /// </summary>
        public HEventButton pauseButton;

        /// <summary>
        /// Label for auxiliary replay data.
        /// </summary>
        public Text replayTime;

    }
}
