using System.IO;

public static class SMKBabel
{
    private const string DefaultConfigFile = "SMKBabel.ini";
    private const int FileError = -1;
    private const int ModuleError = -3;

    public static int start_SMKBabel()
    {
        return start_SMKBabel2(DefaultConfigFile, string.Empty, string.Empty);
    }

    public static int start_SMKBabel2(string configFile, string arg1, string arg2)
    {
        return File.Exists(configFile) ? ModuleError : FileError;
    }

    public static void close_SMKBabel()
    {
    }

    public static int getStatus_SMKBabel()
    {
        return 0;
    }

    public static float getValue_SMKBabel(string signal)
    {
        return 0f;
    }

    public static void setValue_SMKBabel(string signal, float value)
    {
    }

    public static void setValueChar_SMKBabel(string signal, string value)
    {
    }

    public static bool setModuleParameter_SMKBabel(int paramIndex, int paramValue)
    {
        return false;
    }

    public static void FFB_setActive(int active)
    {
    }

    public static void FFB_setLock(int locked)
    {
    }

    public static void FFB_setVehicleStarted(int started)
    {
    }

    public static void FFB_updateWheelParameters(float leftPressure, float rightPressure, float wheelType)
    {
    }

    public static void FFB_updateRoadParameters(float friction, float rugosity)
    {
    }

    public static void FFB_updateDynamicParameters(float speed, float leftLateralForce, float leftShock, float rightLateralForce, float rightShock)
    {
    }

    public static void FFB_setStrongness(float value)
    {
    }

    public static void FFB_updateSteeringPosition(float value)
    {
    }
}
