/// <summary>
/// The SDK of the SMK 3DOF motion platform: start, status and commands, motion (pitch, roll and accelerations in the
/// platform's 0 to 1 ranges), motion speed and rumble effects. No platform is connected to this machine: starting fails
/// with the code NoPlatform (Init3DOFCode), the status stays 0 (not engaged), and commands and motion reach no device.
/// </summary>
public static class SMK3DOFHandler
{
    private const int NoPlatform = -1;

    /// <summary>The code of the last start.</summary>
    public static int Init3DOFCode { get; private set; }

    public static bool Initialize3DOF()
    {
        Init3DOFCode = NoPlatform;
        return false;
    }

    public static void Close3DOF()
    {
    }

    public static int GetStatus3DOF(int platform)
    {
        return 0;
    }

    public static void SendCommand3DOF(int command, int platform)
    {
    }

    public static float GetBaseSpeed3DOF(int platform)
    {
        return 0f;
    }

    public static void UpdateMotion3DOF(float roll, float pitch, float accelerationX, float accelerationY, float accelerationZ)
    {
    }

    public static void UpdateMotionSpeed3DOF(float speed)
    {
    }

    public static void PlayRumble3DOF(int effect, float intensity)
    {
    }

    public static void StopRumble3DOF()
    {
    }
}
