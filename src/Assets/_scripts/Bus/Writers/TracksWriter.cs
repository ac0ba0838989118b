/*
 * Bus writer that publishes the left and right track values under the left and right track pedal
 * keys.
 */
namespace TellaDor.Services.Bus{
    public class TracksWriter : ComponentWriter<VehicleDynamics.ITracks, TracksWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.LeftTrackPedal, component.LeftTrack);
            bus.Write(DataBusKey.RightTrackPedal, component.RightTrack);
        }

        public void Dispose()
        {
        }
    }
}
