/*
 * Network message carrying an array of telemetry headers and an array of float values.
 */
namespace TellaDor.Services.Network.Messages
{
    public class TelemetryNetMessage : BaseNetMessage
    {
        public string[] headers;
        public float[] values;
    }
}
