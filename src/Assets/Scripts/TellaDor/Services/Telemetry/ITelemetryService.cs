/*
 * Scene service for reading telemetry by ID; TryGetValue reports whether a real value exists.
 */
namespace TellaDor.Services.Telemetry
{
    public interface ITelemetryService : ISceneService
    {
        float GetValue(TelemetryId id);

        bool TryGetValue(TelemetryId id, out float value);

        bool ContainsId(TelemetryId id);
        bool ExistsTelemetryInfo();
    }
}
