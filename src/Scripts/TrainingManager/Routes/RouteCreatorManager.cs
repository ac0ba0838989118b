/*
 * Drives route editing for an exercise. There is one RouteCreator.RouteCreatorManager instance for
 * the user vehicle and one per traffic route, each built by its own ID-keyed Zenject factory.
 * Every instance is paired with a RouteEditor whose delegates close over that instance, so edit
 * and delete act on the matching route. When a route is completed, the handlers write it back into
 * the exercise's Routes object. InitializeInScene must run first, because userVehicle stays null
 * until then and both the event accessors and CreateUserVehicleRoute use it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RouteCreator;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.TrainingManager
{
    public class RouteCreatorManager : MonoBehaviour
    {
        public class Factory : Zenject.Factory<RouteCreator.RouteCreatorManager>
        {
        }
        
        [Inject] private TrainingManagerEditorGlobalService _tmEditorGlobalService;

        [Inject(Id = "userVehicle")]
        private Factory userVehicleRouteFactory;

        [Inject(Id = "traffic")]
        private Factory trafficRouteFactory;
        [Inject] private ITrainingManagerEditorGlobalService trainingManagerGlobalService;
        private Routes routes;

        private RouteCreator.RouteCreatorManager userVehicle;

        /// <summary>
        /// Forwards subscriptions to the current user vehicle manager, so subscribe only after
        /// InitializeInScene has created it.
        /// </summary>
        public event System.Action<Route> onUserVehicleRouteCompleted
        {
            add => userVehicle.onRouteCompleted += value;
            remove => userVehicle.onRouteCompleted -= value;
        }

        /// <summary>
        /// Loads the exercise's routes, builds the user vehicle manager, then builds a manager for
        /// each saved traffic route and shows it with the route visor. The saved traffic routes are
        /// already in routes, so nothing is added here.
        /// </summary>
        public void InitializeInScene()
        {
            routes = trainingManagerGlobalService.Exercise.TrainingManagerExercise.Routes;

            InitUserVehicleRoute();

            foreach (var trafficRoute in routes.GetTrafficRoutes())
            {
                var trafficRouteManager = CreateTrafficRouteManager(trafficRoute);
                trafficRouteManager.RebuildWithRouteVisor();
            }
        }

        private void InitUserVehicleRoute()
        {
            userVehicle = userVehicleRouteFactory.Create();
            var route = routes.userVehicle;
            var routeEditor = new RouteEditor
            {
                getRoute = () => userVehicle.Route,
                edit = () => userVehicle.RebuildWithEditableLanes(),
                delete = () =>
                {
                    userVehicle.RemoveRoot();
                    routes.userVehicle = new Route();
                },
            };

            userVehicle.Initialize(route, routeEditor);
            userVehicle.RebuildWithRouteVisor();
            userVehicle.onRouteCompleted += UserRouteCompletedHandler;
        }

        /// <summary>
        /// A traffic route enters routes only when it is completed, and deleting it removes the
        /// route and disposes its manager. Each call also sets this object as the global service's
        /// route creator manager.
        /// </summary>
        private RouteCreator.RouteCreatorManager CreateTrafficRouteManager(Route trafficRoute)
        {
            var traffic = trafficRouteFactory.Create();
            var routeEditor = new RouteEditor
            {
                getRoute = () => traffic.Route,
                edit = () => traffic.RebuildWithEditableLanes(),
                delete = () => RemoveTrafficeRoute(traffic),
            };

            traffic.Initialize(trafficRoute, routeEditor);
            traffic.onRouteCompleted += TrafficRouteCompletedHandler;
            _tmEditorGlobalService.TMRouteCreatorManager = this;

            return traffic;
        }

        public void CreateUserVehicleRoute()
        {
            userVehicle.CreateRoute();
            userVehicle.onRouteCompleted += UserRouteCompletedHandler;
        }

        /// <summary>
        /// Builds an empty route tagged with the chosen vehicle ids as ints, then starts
        /// interactive creation. For example, ids with values 2 and 5 give [2, 5]. The route is
        /// added to routes only once it is completed.
        /// </summary>
        public void CreateTrafficRoute(IEnumerable<VehicleFactory.TrafficVehicleInfo.Id> trafficVehicles)
        {
            var newTraffic = new Route();
            newTraffic.info.vehicleType = trafficVehicles.Cast<int>().ToArray();

            var traffic = CreateTrafficRouteManager(newTraffic);
            traffic.CreateRoute();
        }

        private void UserRouteCompletedHandler(Route newRoute)
        {
            routes.SetUserVehicle(newRoute);
        }

        private void TrafficRouteCompletedHandler(Route newRoute)
        {
            routes.AddTraffic(newRoute);
        }

        private void RemoveTrafficeRoute(RouteCreator.RouteCreatorManager routeManager)
        {
            routes.RemoveTraffic(routeManager.Route);
            routeManager.Dispose();
        }

        /// <summary>
        /// Only the user vehicle manager is unsubscribed and disposed here.
        /// </summary>
        public void FinalizeInScene()
        {
            userVehicle.onRouteCompleted -= UserRouteCompletedHandler;
            userVehicle.Dispose();
        }

        /// <summary>
        /// Returns true only when exactly one traffic route has this name. A name that appears
        /// twice, or not at all, gives false.
        /// </summary>
        private bool Unique(string name)
        {
            int tmp = 0;
            foreach (Route route in _tmEditorGlobalService.Exercise.TrainingManagerExercise.Routes.traffic)
            {
                if (route.info.name.Equals(name))
                {
                    tmp++;
                }
            }
            if (tmp != 1)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returns 15 as soon as any traffic route name is not unique, and 0 otherwise. For
        /// example, names A, B, A give Unique(A) a count of 2, so 15 is returned on the first
        /// route.
        /// </summary>
        public int Validate()
        {
            foreach (Route route in _tmEditorGlobalService.Exercise.TrainingManagerExercise.Routes.traffic)
            {
                if (!Unique(route.info.name))
                {
                    return 15;
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// Live adapter for one route. Each property reads or writes through getRoute on every access,
    /// so it follows whatever Route the owning manager currently holds. getRoute, edit and delete
    /// must be set before use.
    /// </summary>
    public class RouteEditor : IRouteEditor
    {
        public Action edit;
        public Action delete;
        public Func<Route> getRoute;

        Route Route => getRoute.Invoke();

        public string Name
        {
            get => Route.info.name;
            set => Route.info.name = value;
        }

        public int[] VehicleType
        {
            get => Route.info.vehicleType;
            set => Route.info.vehicleType = value;
        }

        public int LoopType
        {
            get => Route.info.loopType;
            set => Route.info.loopType = value;
        }

        public float Speed
        {
            get => Route.info.speed;
            set => Route.info.speed = value;
        }

        public int Amount
        {
            get => Route.info.amount;
            set => Route.info.amount = value;
        }

        public float Frecuency
        {
            get => Route.info.frecuency;
            set => Route.info.frecuency = value;
        }

        public void Edit() => edit();

        public void Delete() => delete();
    }
}
