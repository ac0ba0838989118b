/*
 * Holds thirteen telltale Images for the hand brake, ASR, ABS, ESP, belt, differential lock,
 * stability sensor, wiper, stop requests and airbag; ASR and ESP each also have a separate Engaged
 * Image.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_TP_AbsAsrOthers : AbstractHComponentDescriptor
    {
        public Image HandBrake;
        public Image ASR;
        public Image ABS;
        public Image ESP;
        public Image ASREngaged;
        public Image ESPEngaged;
        public Image Belt;
        public Image DifferentialLock;
        public Image StabilitySensor;
        public Image Wiper;
        public Image StopRequestedCommon;
        public Image StopRequestedHandicapped;
        public Image Airbag;
    }
}
