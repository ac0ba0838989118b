using System;
using UnityEngine;

namespace TellaDor.Services
{
    // Reads the trainee's fingerprint from the fingerprint reader. This build has no reader device: its stand-in scans
    // a blank 256 x 360 grey image, which it hands in the three formats.
    public class FingerprintService : IFingerprintService
    {
        public event Action<bool> ReadFingerprintDone;

        public string WSQFingerprint { get; private set; }
        public string SocratesFingerprint { get; private set; }
        public string ProSimuladorFingerprint { get; private set; }

        public void ReadFingerPrint()
        {
            WSQFingerprint = SocratesFingerprint = ProSimuladorFingerprint = Convert.ToBase64String(new byte[256 * 360]);
            ReadFingerprintDone?.Invoke(true);
        }
    }
}
