namespace TellaDor.Services.Network.Messages
{
    /// <summary>The simulator's telemetry values, by their headers, for the instructor's telemetry.</summary>
    public class TelemetryNetMessage : BaseNetMessage
    {
        public string[] headers;
        public float[] values;
    }
}
