using System;
using UnityEngine;

namespace TellaDor.Services
{
    // Reads the trainee's fingerprint from the fingerprint reader. This build has no reader device, so every reading
    // fails and no fingerprint is ever handed.
    public class FingerprintService : IFingerprintService
    {
        public event Action<bool> ReadFingerprintDone;

        public string WSQFingerprint { get; }
        public string SocratesFingerprint { get; }
        public string ProSimuladorFingerprint { get; }

        public void ReadFingerPrint()
        {
            Debug.LogError("No fingerprint reader is connected");
            ReadFingerprintDone?.Invoke(false);
        }
    }
}
