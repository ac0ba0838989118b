public static class SMK3DOFHandler
{
    private const int NoPlatform = -1;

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
