/*
 * Reports the vehicle's roll and pitch with their maxima, its slope and grade, and whether the
 * inclinometer is on, and accepts a parsed settings flag.
 */
namespace VehicleDynamics
{
    public interface IInclinometer : IComponent
    {
        float Rolling { get; }
        float Pitching { get; }
        float MaxRolling { get; }
        float MaxPitching { get; }
        float Slope { get; }
        float Grade { get; }
        bool IsInclinometerEnabled { get; }
        void ApplyParsedSettings(bool parsedSettingsInclinometer);
    }
}
