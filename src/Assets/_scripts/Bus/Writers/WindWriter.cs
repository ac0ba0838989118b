/*
 * Bus writer that publishes the wind drag force magnitude as a wind intensity, scaled and then
 * clamped between 0 and 1.
 */
namespace TellaDor.Services.Bus
{
	public class WindWriter : ComponentWriter<DynamicWind.RegionWind.IDragForce, WindWriter>, IBusWriter
	{
		public void Write()
		{
			bus.Write(DataBusKey.WindIntensity, UnityEngine.Mathf.Clamp(component.ForceMagnitude.Scale(0.0f, 20000, 0f, 1f), 0f, 1f));
		}
        public void Dispose(){
        }
    }
}
