/*
 * Writes a vehicle's breakdown to the data bus whenever the controller reports a breakdown or a
 * repair, instead of on each Write, which does nothing. Inject adds both handlers and Dispose
 * removes them; without Dispose, the controller keeps this writer referenced.
 */
using VehicleDynamics.Breakdown;

namespace TellaDor.Services.Bus
{
    public class BreakdownWriter : ComponentWriter<IBreakdownController, BreakdownWriter>, IBusWriter
    {
        protected override void Inject(IDataBusService bus, IBreakdownController component)
        {
            base.Inject(bus, component);
            component.OnBrokendown += OnBreakdown;
            component.OnRepaired += OnBreakdown;
        }

        private void OnBreakdown(Breakdown breakdown)
        {
            bus.Write(DataBusKey.Breakdown, breakdown);
        }

        public void Write()
        {
        }

        public void Dispose()
        {
            component.OnBrokendown -= OnBreakdown;
            component.OnRepaired -= OnBreakdown;
        }
    }
}
