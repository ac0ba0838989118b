// Stand-in for the iTS (Intelligent Traffic System) package: the road network's lanes with their points, speed limits
// and connectors, traffic lights, and the traffic cars' AI, which drives each car put on a lane along it with its
// bodies.
using System;
using AGXUnity.Utils;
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
    TSLaneInfo lane;
    int waypoint;

    public void SetOnLane(TSMainManager manager, int lane, int waypoint)
    {
        this.lane = manager.lanes[lane];
        this.waypoint = waypoint;
        Drive(this.lane.points[waypoint].point);
    }

    // The car drives to its lane's next point at the lane's speed (km/h), and stops at the lane's end
    void FixedUpdate()
    {
        if (lane == null || waypoint + 1 >= lane.points.Length)
            return;
        Vector3 next = lane.points[waypoint + 1].point;
        transform.LookAt(next);
        Drive(Vector3.MoveTowards(transform.position, next, lane.maxSpeed / 3.6f * Time.fixedDeltaTime));
        if (transform.position == next)
            waypoint++;
    }

    // Its bodies go with it
    void Drive(Vector3 position)
    {
        transform.position = position;
        foreach (var body in GetComponentsInChildren<AGXUnity.RigidBody>())
        {
            body.Native?.setPosition(body.transform.position.ToHandedVec3());
            body.Native?.setRotation(body.transform.rotation.ToHandedQuat());
        }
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
