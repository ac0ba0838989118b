/*
 * Holds five trailer Images (OpenningBox, TrailerBrake, LockedSubject, UnlockedSubject and
 * LockSubject) and declares no methods.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_TP_Trailer : AbstractHComponentDescriptor
    {

        public Image OpenningBox;
        public Image TrailerBrake;
        public Image LockedSubject;
        public Image UnlockedSubject;
        public Image LockSubject;
    }
}
