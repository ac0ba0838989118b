/*
 * Holds the serializable open or closed state of a single door plus a position, which
 * DoorCollection converts from vehicle-local to world space when looking for the nearest door.
 */
using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    [Serializable]
    public class Door
    {
        public bool IsOpen { get; private set; }
        public Vector3 position;

        public Door(bool isOpen)
        {
            IsOpen = isOpen;
        }

        public Door() : this(false) { }

        public void Open()
        {
            IsOpen = true;
        }

        public void Close()
        {
            IsOpen = false;
        }

        public void SetOpen(bool isOpen)
        {
            IsOpen = isOpen;
        }
    }
}
