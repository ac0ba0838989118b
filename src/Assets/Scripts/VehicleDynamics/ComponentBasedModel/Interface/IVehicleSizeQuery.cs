/*
 * Reports the vehicle's size, width, length, height, bounds, local center, front and back points,
 * its center and its world-space corners.
 */
using UnityEngine;

namespace VehicleDynamics {
    public interface IVehicleSizeQuery 
    {
        Vector3 Size { get; }
        Vector3 LocalCenter { get; }
        Vector3 LocalFrontPosition { get; }
        Vector3 LocalBackPosition { get; }
        float Width { get; }
        float Length { get; }
        float Height { get; }
        Bounds Bounds { get; }
        Vector3 GetCenter();
        Vector3[] GetWorldCorners();
    }
}
