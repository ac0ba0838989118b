/*
 * Owns the current route and editor and draws the route under a single scene root.
 * RebuildWithRouteVisor draws one LineRenderer polyline; RebuildWithEditableLanes creates one
 * GameObject per node. Each rebuild first destroys the previous root, so at most one exists.
 * Initialize must set Route before any rebuild, because both read its nodes and info.
 */
using System;
using UnityEngine;

namespace RouteCreator
{
    public class RouteCreatorManager : IDisposable
    {
        private GameObject root;

        public Route Route { get; private set; }
        public IRouteEditor Editor { get; private set; }

        public event Action<Route> onRouteCompleted;

        public void Initialize(Route route, IRouteEditor routeEditor)
        {
            Route = route;
            Editor = routeEditor;
        }

        public void CreateRoute()
        {
            // Starts an empty route that keeps the old info when there is one; the rebuild then
            // gives a root with no children.
            Route = new Route { info = Route?.info ?? new RouteInfo() };
            RebuildWithEditableLanes();
        }

        public void RebuildWithRouteVisor()
        {
            LineRenderer line = NewRoot("RouteVisor").AddComponent<LineRenderer>();
            line.positionCount = Route.nodes.Count;
            line.SetPositions(Route.nodes.ToArray());
            Debug.Log($"[TrainingManager] Route '{Route.info.name}': {Route.nodes.Count} points, {Route.info.speed} km/h");
        }

        public void RebuildWithEditableLanes()
        {
            GameObject lanes = NewRoot("RouteLanes");
            for (int i = 0; i < Route.nodes.Count; i++)
            {
                var node = new GameObject("Node_" + i);
                // Parenting first and then setting the world position places each node on its
                // route point, whatever the root's transform.
                node.transform.SetParent(lanes.transform, false);
                node.transform.position = Route.nodes[i];
            }
        }

        public void RemoveRoot()
        {
            if (root != null)
            {
                // Unity defers Destroy until the end of the frame, so the old root can linger
                // briefly, but the field is cleared at once.
                UnityEngine.Object.Destroy(root);
                root = null;
            }
        }

        public void Dispose()
        {
            RemoveRoot();
            onRouteCompleted = null;
        }

        private GameObject NewRoot(string kind)
        {
            RemoveRoot();
            // The name joins the kind and the route name, for example "RouteVisor_Loop".
            root = new GameObject(kind + "_" + Route.info.name);
            return root;
        }
    }
}
