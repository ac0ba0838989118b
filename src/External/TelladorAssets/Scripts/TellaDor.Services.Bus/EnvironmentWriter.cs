/*
 * Publishes the environment's current daytime hour and degrees to the bus. Unlike the component
 * writers, it receives its services through the constructor, and Create always returns a writer,
 * never null.
 */
using TellaDor.Services.EnvironmentService;

namespace TellaDor.Services.Bus
{
    public class EnvironmentWriter : IBusWriter
    {
        IDataBusService _busService;
        IEnvironmentService _environmentService;

        public EnvironmentWriter(IDataBusService busService, IEnvironmentService environmentService)
        {
            _busService = busService;
            _environmentService = environmentService;
        }

        public static EnvironmentWriter Create(IDataBusService busService, IEnvironmentService environmentService)
        {
            return new EnvironmentWriter(busService, environmentService);
        }

        public void Write()
        {
            // EnvironmentConfig is read again on each Write, so changes show up on the next call.
            _busService.Write(DataBusKey.CurrentDaytimeHour, _environmentService.EnvironmentConfig.CurrentDaytimeHour);
            _busService.Write(DataBusKey.CurrentDegrees, _environmentService.EnvironmentConfig.CurrentDegrees);
        }

        public void Dispose()
        {

        }
    }
}
