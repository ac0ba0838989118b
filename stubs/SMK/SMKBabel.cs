// Stands in for SMK's Babel SDK (the cockpit's I/O board): a board that is there once the station plugs it in. It keeps
// the signals' values that are set on it (a lever of the cockpit, or the program's outputs) and answers them, and keeps
// the force feedback's parameters. With no board plugged in, its start finds no config file, as the SDK without one.
using System.Collections.Generic;
using System.IO;

public static class SMKBabel
{
    private const string DefaultConfigFile = "SMKBabel.ini";
    private const int Ok = 1;
    private const int FileError = -1;
    private const int ModuleError = -3;

    static readonly Dictionary<string, float> values = new Dictionary<string, float>();
    static readonly Dictionary<string, string> texts = new Dictionary<string, string>();
    static readonly Dictionary<int, int> parameters = new Dictionary<int, int>();
    static int status;

    // The station's wiring: the board is plugged in
    public static bool Plugged { get; set; }

    public static IReadOnlyDictionary<string, float> Values => values;
    public static bool FFBActive { get; private set; }
    public static bool FFBLocked { get; private set; }
    public static float[] WheelParameters { get; private set; } = new float[3];
    public static float[] RoadParameters { get; private set; } = new float[2];
    public static float[] DynamicParameters { get; private set; } = new float[5];

    public static int start_SMKBabel()
    {
        return start_SMKBabel2(DefaultConfigFile, string.Empty, string.Empty);
    }

    public static int start_SMKBabel2(string configFile, string arg1, string arg2)
    {
        if (!Plugged)
            return File.Exists(configFile) ? ModuleError : FileError;
        status = 1;
        return Ok;
    }

    public static void close_SMKBabel()
    {
        status = 0;
    }

    public static int getStatus_SMKBabel()
    {
        return Plugged ? status : 0;
    }

    public static float getValue_SMKBabel(string signal)
    {
        return Plugged && values.TryGetValue(signal, out float value) ? value : 0f;
    }

    public static void setValue_SMKBabel(string signal, float value)
    {
        if (Plugged)
            values[signal] = value;
    }

    public static void setValueChar_SMKBabel(string signal, string value)
    {
        if (Plugged)
            texts[signal] = value;
    }

    public static bool setModuleParameter_SMKBabel(int paramIndex, int paramValue)
    {
        if (getStatus_SMKBabel() <= 0)
            return false;
        parameters[paramIndex] = paramValue;
        return true;
    }

    public static void FFB_setActive(int active)
    {
        FFBActive = Plugged && active != 0;
    }

    public static void FFB_setLock(int locked)
    {
        FFBLocked = Plugged && locked != 0;
    }

    public static void FFB_setVehicleStarted(int started)
    {
    }

    public static void FFB_updateWheelParameters(float leftPressure, float rightPressure, float wheelType)
    {
        if (Plugged)
            WheelParameters = new[] { leftPressure, rightPressure, wheelType };
    }

    public static void FFB_updateRoadParameters(float friction, float rugosity)
    {
        if (Plugged)
            RoadParameters = new[] { friction, rugosity };
    }

    public static void FFB_updateDynamicParameters(float speed, float leftLateralForce, float leftShock, float rightLateralForce, float rightShock)
    {
        if (Plugged)
            DynamicParameters = new[] { speed, leftLateralForce, leftShock, rightLateralForce, rightShock };
    }

    public static void FFB_setStrongness(float value)
    {
    }

    public static void FFB_updateSteeringPosition(float value)
    {
    }
}
