// Stands in for the fingerprint reader's SDK: a scan of the finger on the reader, a 256 x 360 grey image (blank: there
// is no sensor), or no image when no finger is on it.
public static class FingerprintReader
{
    private const int Width = 256;
    private const int Height = 360;

    // The station's reader: a finger is on it
    public static bool Finger { get; set; } = true;

    public static byte[] Scan() => Finger ? new byte[Width * Height] : null;
}
