using VehicleDynamics.Breakdown;

namespace TellaDor.Services.Bus
{
    /// <summary>
    /// Writes each breakdown of the machine that breaks or is repaired, as it happens, under the Breakdown key: the
    /// readers of that key (the warning and error panels' sounds, the indicators) take the breakdown itself as its value.
    /// </summary>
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
