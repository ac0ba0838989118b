using System;

namespace TellaDor.Services
{
    // Reads the trainee's fingerprint from the fingerprint reader and hands its image in the three formats; a reader
    // that scans no finger fails the reading.
    public class FingerprintService : IFingerprintService
    {
        public event Action<bool> ReadFingerprintDone;

        public string WSQFingerprint { get; private set; }
        public string SocratesFingerprint { get; private set; }
        public string ProSimuladorFingerprint { get; private set; }

        public void ReadFingerPrint()
        {
            byte[] image = FingerprintReader.Scan();
            WSQFingerprint = SocratesFingerprint = ProSimuladorFingerprint = image == null ? null : Convert.ToBase64String(image);
            ReadFingerprintDone?.Invoke(image != null);
        }
    }
}
