namespace TellaDor.Services.Telemetry
{
    /// <summary>The telemetry of the exercise: its values by TelemetryId, for the HUD, the infractions and the results.</summary>
    public interface ITelemetryService : ISceneService
    {
        float GetValue(TelemetryId id);

        /// <summary>False, with the value -1, when the exercise has no value of that id.</summary>
        bool TryGetValue(TelemetryId id, out float value);

        bool ContainsId(TelemetryId id);
        bool ExistsTelemetryInfo();
    }
}
