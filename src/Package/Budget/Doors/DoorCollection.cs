/*
 * Manages a serialized array of doors in which index 0 is the main door and every other index is a
 * secondary door. SetDoor is the single path that changes a door. It refuses to close a door whose
 * group is blocked and raises OnCloseFailed. Otherwise it updates the door, mirrors the result
 * into the DoorsState and DoorsCloseFailed arrays, and keeps the vehicle brakes blocked while any
 * door is open. The bulk open, close and toggle helpers all go through SetDoor one door at a time.
 * SetVehicle must be called before any state change, since it supplies the brakes and transform
 * and sizes the mirror arrays.
 */
using System;
using System.Linq;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    [Serializable]
    public class DoorCollection : IDoorCollection, IVehicleReliant
    {
        [SerializeField]
        private Door[] doors = new Door[0];

        private IVehicleBrakes brakes;
        private IVehicleTransform vehicleTransform;

        /// <summary>
        /// Both arrays are created by Init with one slot per door and stay null until SetVehicle
        /// runs.
        /// </summary>
        public bool[] DoorsState { get; private set; }
        public bool[] DoorsCloseFailed { get; private set; }

        public event System.Action<int, Door> OnDoorToggled;
        public event System.Action<int, Door> OnCloseFailed;

        public int Count => doors.Length;

        /// <summary>
        /// One flag covers the main door and one covers all secondary doors together. Blocking only
        /// prevents closing, never opening.
        /// </summary>
        public bool IsMainDoorBlocked { get; private set; } = false;
        public bool IsSecondaryDoorBlocked { get; private set; } = false;


        public void SetVehicle(Vehicle vehicle)
        {
            brakes = vehicle.GetInteriorComponent<IVehicleBrakes>();
            vehicleTransform = vehicle.GetInteriorComponent<IVehicleTransform>();
            Init();
        }

        private void Init()
        {
            DoorsState = new bool[Count];
            DoorsCloseFailed = new bool[Count];
            UpdateDoorsState();
        }

        // open: true, close: false
        public void SetDoor(int index, bool open)
        {
            // Past the early return isBlocked is false, so a successful call clears the door's
            // close-failed flag. changedState holds the state before the change, and the brakes
            // are refreshed even when the door was already in the requested state.
            var door = doors[index];
            var isBlocked = IsBlocked(index, open);

            if (isBlocked)
            {
                OnCloseFailed?.Invoke(index, door);
                return;
            }

            var changedState = door.IsOpen;
            door.SetOpen(open);
            UpdateDoorState(index, open);
            UpdateDoorCloseFailed(index, isBlocked);
            UpdateBlockBrakes();

            // OnDoorToggled fires only on a real change, so setting an open door to open again
            // raises nothing.
            if (changedState != door.IsOpen)
            {
                OnDoorToggled?.Invoke(index, door);
            }
        }

        private bool IsBlocked(int index, bool open)
        {
            if (open)
            {
                return false;
            }
            if (index == 0 && Count > 0 && IsMainDoorBlocked)
            {
                return true;
            }
            if (index > 0 && Count > 1 && IsSecondaryDoorBlocked)
            {
                return true;
            }
            return false;
        }

        public void SetAll(bool isOpen)
        {
            for (int i = 0; i < Count; i++)
            {
                SetDoor(i, isOpen);
            }
        }

        public void SetMainDoor(bool isOpen)
        {
            if (Count > 0)
            {
                SetDoor(0, isOpen);
            }
        }

        public void SetSecondaryDoors(bool isOpen)
        {
            for (int i = 1; i < Count; i++)
            {
                SetDoor(i, isOpen);
            }
        }

        public void OpenAll()
        {
            SetAll(true);
        }

        public void CloseAll()
        {
            SetAll(false);
        }

        /// <summary>
        /// Each door is flipped on its own, so doors that are open, closed, open become closed,
        /// open, closed. A blocked door that would close stays open and raises OnCloseFailed.
        /// </summary>
        public void ToogleAll()
        {
            for (int i = 0; i < Count; i++)
            {
                ToogleDoor(i);
            }
        }

        public void ToogleMainDoor()
        {
            if (Count > 0)
            {
                ToogleDoor(0);
            }
        }

        public void ToogleDoor(int index)
        {
            var door = doors[index];
            SetDoor(index, !door.IsOpen);
        }

        public void ToogleSecondaryDoors()
        {
            for (int i = 1; i < Count; i++)
            {
                ToogleDoor(i);
            }
        }

        public bool IsMainDoorOpen()
        {
            return Count > 0 && doors[0].IsOpen;
        }

        public bool IsSecondaryDoorsOpen()
        {
            // Skip(1).All returns true when there are no secondary doors, so a collection of zero
            // or one door reports them as open.
            return doors.Skip(1).All(door => door.IsOpen);
        }

        public bool IsAnyOpen()
        {
            return doors.Any(d => d.IsOpen);
        }

        public bool IsOpen(int index)
        {
            return doors[index].IsOpen;
        }

        private void UpdateDoorCloseFailed(int index, bool isBlocked)
        {
            DoorsCloseFailed[index] = isBlocked;
        }

        private void UpdateDoorState(int index, bool value)
        {
            DoorsState[index] = value;
        }

        private void UpdateDoorsState()
        {
            for (int i = 0; i < Count; i++)
            {
                var isOpen = IsOpen(i);
                UpdateDoorState(i, isOpen);
                // At start-up a door is marked close-failed only if it is closed and its group is
                // already blocked.
                UpdateDoorCloseFailed(i, IsBlocked(i, isOpen));
            }
        }

        public bool AreAllDoorsOpen()
        {
            // Any() makes an empty collection report false here, unlike IsSecondaryDoorsOpen.
            return doors.Any() && doors.All(door => door.IsOpen);
        }

        private void UpdateBlockBrakes()
        {
            // The collection itself is passed as the source to both Block and Unblock.
            if (IsAnyOpen())
            {
                brakes.Block(this);
                return;
            }
            brakes.Unblock(this);

        }

        public void GetClosestDoor(Vector3 pos, out int index, out Door closestDoor)
        {
            // Strict less-than keeps the lowest index on ties. With no doors the outputs stay -1
            // and null.
            float minDistance = float.PositiveInfinity;
            index = -1;
            closestDoor = null;
            for (int i = 0; i < Count; i++)
            {
                Door door = doors[i];
                // Door positions are vehicle-local and are converted to world space before the
                // distance to pos is measured.
                float distance = Vector3.Distance(pos, vehicleTransform.LocalToWorld(door.position));
                if (distance < minDistance)
                {
                    minDistance = distance;
                    index = i;
                    closestDoor = door;
                }
            }
        }

        public void Block(int index)
        {
            Block(index, true);
        }

        public void Unblock(int index)
        {
            Block(index, false);
        }

        public void ForceUnblock()
        {
            // Clears both flags without touching door states or raising events.
            IsMainDoorBlocked = false;
            IsSecondaryDoorBlocked = false;
        }

        private void Block(int index, bool blockState)
        {
            // Indices at or past Count are ignored. Index 0 sets the main flag and any other index
            // sets the shared secondary flag, so unblocking door 2 also unblocks door 1.
            if (index < Count)
            {
                if (index == 0)
                {
                    IsMainDoorBlocked = blockState;
                    return;
                }
                IsSecondaryDoorBlocked = blockState;
            }
        }
    }
}
