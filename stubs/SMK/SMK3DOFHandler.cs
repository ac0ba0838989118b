// Stands in for SMK's 3DOF SDK (the motion platform): a platform that is there once the station plugs it in. It engages
// on its start command (1), parks (0) and inhibits (3) on the others, and keeps the pose, accelerations, speed and rumble
// that it is sent. With no platform plugged in, it does not initialize.
public static class SMK3DOFHandler
{
    private const int NoPlatform = -1;
    private const int Ready = 1;
    private const float BaseSpeed = 0.5f;

    // The station's wiring: the platform is plugged in
    public static bool Plugged { get; set; }

    public static int Init3DOFCode { get; private set; }
    public static int Command { get; private set; }
    public static float Roll { get; private set; } = 0.5f;
    public static float Pitch { get; private set; } = 0.5f;
    public static float[] Acceleration { get; private set; } = { 0.5f, 0.5f, 0.5f };
    public static float Speed { get; private set; } = BaseSpeed;
    public static int Rumble { get; private set; }
    public static float RumbleIntensity { get; private set; }

    public static bool Initialize3DOF()
    {
        Init3DOFCode = Plugged ? Ready : NoPlatform;
        return Plugged;
    }

    public static void Close3DOF()
    {
        Init3DOFCode = 0;
    }

    public static int GetStatus3DOF(int platform)
    {
        return Plugged && Init3DOFCode == Ready ? Ready + Command : 0;
    }

    public static void SendCommand3DOF(int command, int platform)
    {
        if (GetStatus3DOF(platform) != 0)
            Command = command;
    }

    public static float GetBaseSpeed3DOF(int platform)
    {
        return Speed;
    }

    public static void UpdateMotion3DOF(float roll, float pitch, float accelerationX, float accelerationY, float accelerationZ)
    {
        if (!Plugged)
            return;
        Roll = roll;
        Pitch = pitch;
        Acceleration = new[] { accelerationX, accelerationY, accelerationZ };
    }

    public static void UpdateMotionSpeed3DOF(float speed)
    {
        if (Plugged)
            Speed = speed;
    }

    public static void PlayRumble3DOF(int effect, float intensity)
    {
        if (!Plugged)
            return;
        Rumble = effect;
        RumbleIntensity = intensity;
    }

    public static void StopRumble3DOF()
    {
        RumbleIntensity = 0f;
    }
}
