// Stands in for Vehicle Physics Pro: the data bus, channels of int values (ratios and physical values scaled by 10000 or 1000).
namespace VehiclePhysics
{
    public static class Channel
    {
        public const int Input = 0;
        public const int Vehicle = 1;
        public const int Output = Vehicle;   // older name of the Vehicle channel
        public const int Optional = 2;
    }

    // Entries of the Input channel.
    public static class InputData
    {
        public const int Steer = 0;          // -10000 ... 10000
        public const int Throttle = 1;       // 0 ... 10000
        public const int Brake = 2;          // 0 ... 10000
        public const int Handbrake = 3;      // 0 ... 10000
        public const int Clutch = 4;         // 0 ... 10000, pulled: the engine free of the gearbox
        public const int ManualGear = 5;     // gear number, -1 reverse
        public const int AutomaticGear = 6;  // Gearbox.AutomaticGear
        public const int Retarder = 8;       // retarder level
        public const int Key = 9;            // -1 stop, 0 on, 1 start
    }

    // Entries of the Vehicle channel that the stand-in writes.
    public static class VehicleData
    {
        public const int Speed = 0, EngineRpm = 1, EngineStalled = 2, EngineWorking = 3, EngineStarting = 4, EngineLimiter = 5,
            EngineLoad = 6, EngineTorque = 7, EnginePower = 8, EngineFuelRate = 9, GearboxGear = 12, GearboxMode = 13, RetarderTorque = 15;
    }

    public static class OutputData
    {
        public const int RetarderTorque = VehicleData.RetarderTorque;
    }

    // Older names of the Input channel entries.
    public enum VehiclePhysicsCodes
    {
        Accelerator = InputData.Throttle,
        Brake = InputData.Brake,
        Handbrake = InputData.Handbrake,
        Gear = InputData.ManualGear,
    }

    public class DataBus
    {
        const int Channels = 3, Entries = 32;

        public int[][] bus;

        public DataBus()
        {
            bus = new int[Channels][];
            for (int i = 0; i < Channels; i++) bus[i] = new int[Entries];
        }

        public int[] Get(int channel) => bus[channel];
        public int Get(int channel, int id) => bus[channel][id];
        public void Set(int channel, int id, int value) => bus[channel][id] = value;
    }
}
