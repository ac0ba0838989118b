/*
 * Bus writer that publishes the left and right track inputs plus the normalized forward and
 * sideways track inputs, using the same pedal keys as the plain tracks writer.
 */
namespace TellaDor.Services.Bus{
    public class TracksAGXWriter : ComponentWriter<VehicleDynamics.ITracksAGX, TracksAGXWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.LeftTrackPedal, component.LeftTrackInput);
            bus.Write(DataBusKey.RightTrackPedal, component.RightTrackInput);
            bus.Write(DataBusKey.ForwardsTrackInput, component.NormalizedForwardsInput);
            bus.Write(DataBusKey.SidewaysTrackInput, component.NormalizedSidewaysInput);
        }

        public void Dispose(){
        }
    }
}
