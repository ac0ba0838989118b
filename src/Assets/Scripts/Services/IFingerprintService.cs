using System;

namespace TellaDor.Services
{
    // Reads the trainee's fingerprint and hands it in the formats that the systems it goes to ask for.
    public interface IFingerprintService
    {
        event Action<bool> ReadFingerprintDone;

        string WSQFingerprint { get; }
        string SocratesFingerprint { get; }
        string ProSimuladorFingerprint { get; }

        void ReadFingerPrint();
    }
}
