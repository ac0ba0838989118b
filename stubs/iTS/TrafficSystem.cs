// Stand-in for the iTS (Intelligent Traffic System) package: the road network's lanes with their points, speed limits
// and connectors, traffic lights, and the traffic cars' AI as values that the project's traffic code reads and sets;
// it drives no car itself.
using System;
using UnityEngine;

public class TSMainManager : MonoBehaviour
{
    public TSLaneInfo[] lanes = new TSLaneInfo[0];
}

[Serializable]
public class TSLaneInfo
{
    [Flags]
    public enum VehicleType
    {
        Light = 1,
        Medium = 2,
        Heavy = 4,
        Pedestrian = 8
    }

    public TSPoints[] points = new TSPoints[0];
    public TSLaneConnector[] connectors = new TSLaneConnector[0];
    public VehicleType vehicleType = VehicleType.Light;

    public Vector3 StartingPoint => points.Length > 0 ? points[0].point : Vector3.zero;
    public Vector3 EndPoint => points.Length > 0 ? points[points.Length - 1].point : Vector3.zero;
    public System.Collections.Generic.List<Vector3> middlePoints => MiddlePoints(points);

    internal static System.Collections.Generic.List<Vector3> MiddlePoints(TSPoints[] points)
    {
        var middle = new System.Collections.Generic.List<Vector3>();
        for (int i = 1; i < points.Length - 1; i++)
            middle.Add(points[i].point);
        return middle;
    }

    public float maxSpeed;

    public int localizedMaxSpeed;
}

[Serializable]
public class TSPoints
{
    public Vector3 point;
}

[Serializable]
public class TSLaneConnector
{
    public TSPoints[] points = new TSPoints[0];

    public System.Collections.Generic.List<Vector3> middlePoints => TSLaneInfo.MiddlePoints(points);
}

public class TSTrafficLight : MonoBehaviour
{
    public enum LightType { Red, Yellow, Green }

    public int[] lanes = new int[0];
}

public class TSTrafficAI : MonoBehaviour
{
    public int currentLane = -1;
    public int currentWaypoint;

    public void SetOnLane(TSMainManager manager, int lane, int waypoint)
    {
        currentLane = lane;
        currentWaypoint = waypoint;
        transform.position = manager.lanes[lane].points[waypoint].point;
    }
}

namespace TrafficSystem
{
    public enum TVehicleType { car }
    public enum TCrossingEntityType { pedestrian }
    public enum TDifficulty { Easy }
    public enum TArmyExplosionEvents { suspiciousVehicle }
}

namespace TrafficSystem.Terrain { internal static class Placeholder { } }

namespace TrafficSystemExtended
{
    public class LaneInfo
    {
        public int lane;
        public int node;
    }

    public class VehicleAroundEventsArg : EventArgs
    {
        public TSTrafficAI vehicle;
    }
}
