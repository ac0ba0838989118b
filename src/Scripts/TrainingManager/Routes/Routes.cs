/*
 * Holds an exercise's routes: one user vehicle route and a list of traffic routes, which are
 * matched by hash code when updated or removed.
 */
using System.Collections.Generic;
using RouteCreator;

namespace TellaDor.Services.TrainingManager
{
    public class Routes
    {
        public Route userVehicle;
        public List<Route> traffic;

        public Routes()
        {
            userVehicle = new Route();
            traffic = new List<Route>();
        }

        public bool HasTrafficRoutes => traffic.Count > 0;

        public void SetUserVehicle(Route newUserVehicleRoute)
        {
            userVehicle = newUserVehicleRoute;
        }

        /// <summary>
        /// Replaces the route whose GetHashCode equals the new one's, so completing the same route
        /// again updates it in place. Otherwise the new route is appended.
        /// </summary>
        public void AddTraffic(Route newTrafficRoute)
        {
            var index = traffic.FindIndex(route => route.GetHashCode() == newTrafficRoute.GetHashCode());
            if (index != -1)
            {
                traffic[index] = newTrafficRoute;
                return;
            }

            traffic.Add(newTrafficRoute);
        }

        public void RemoveTraffic(Route routeToRemove)
        {
            var index = traffic.FindIndex(route => route.GetHashCode() == routeToRemove.GetHashCode());
            if (index != -1) traffic.RemoveAt(index);
        }

        public IList<Route> GetTrafficRoutes()
        {
            return traffic;
        }

        /// <summary>
        /// Clears each route's content before emptying the list. userVehicle is cleared but kept.
        /// </summary>
        public void Clear()
        {
            userVehicle.Clear();

            foreach (var route in traffic) route.Clear();

            traffic.Clear();
        }
    }
}
