/*
 * Publishes the traffic service's intensity to the bus, but only for exercises whose scenario is
 * configured with traffic.
 */
using TellaDor.Configuration;
using System;
using System.Linq;

namespace TellaDor.Services.Bus
{
    public class TrafficWriter : IBusWriter
    {
        IDataBusService _busService;
        ITrafficService _trafficService;

        public TrafficWriter(IDataBusService busService, ITrafficService trafficService)
        {
            _busService = busService;
            _trafficService = trafficService;
        }

        /// <summary>
        /// Returns null unless the SCENARIO exercise parameter matches a configured scenario value
        /// whose HasTraffic string is "1". For example, an entry with HasTraffic "0", or a scene
        /// name with no matching entry, yields no writer.
        /// </summary>
        public static TrafficWriter Create(IDataBusService busService, ITrafficService trafficService, IConfiguration configuration, IContextService contextService)
        {
            string scene = string.Empty;
            bool hasTraffic = false;
            if (contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scene))
            {
                ExerciseParamValue value = configuration.OriginalSimParametersDB.GetParamByID("SCENARIO").Values.FirstOrDefault(x => x.Value.Equals(scene));
                hasTraffic = ObjectUtil.IsNotNull(value) && value.HasTraffic.Equals("1");
            }

            if (!hasTraffic)
                return null;

            return new TrafficWriter(busService, trafficService);
        }

        public void Write()
        {
            // The intensity is read fresh from the traffic service on every Write.
            _busService.Write(DataBusKey.TrafficIntensity, _trafficService.TrafficIntensity);
        }

        public void Dispose()
        {

        }
    }
}
