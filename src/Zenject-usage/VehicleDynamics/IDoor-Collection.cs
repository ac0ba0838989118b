/*
 * An indexed set of doors, split into a main door and secondary doors, with queries, setters and
 * toggles for one door, a group, or all doors. Events pass the door index and the Door. DoorsState
 * and DoorsCloseFailed give per-door flags as arrays.
 */
using System;
using UnityEngine;

namespace VehicleDynamics{
	public interface IDoorCollection
	{
		event Action<int, Door> OnDoorToggled;
		event Action<int, Door> OnCloseFailed;
		
		int Count { get; }

		bool IsMainDoorOpen();
		bool IsSecondaryDoorsOpen();
		bool IsAnyOpen();
		bool IsOpen(int index);

		bool[] DoorsState { get; }
		bool[] DoorsCloseFailed { get; }
		bool AreAllDoorsOpen();

		void SetMainDoor(bool isOpen);
		void SetDoor(int index, bool isOpen);
		void SetSecondaryDoors(bool isOpen);

		void OpenAll();
		void CloseAll();
		void ToogleAll();

		void ToogleMainDoor();
		void ToogleDoor(int index);
		void ToogleSecondaryDoors();

		bool IsMainDoorBlocked { get; }
		bool IsSecondaryDoorBlocked { get; }

		/// <summary>
		/// Gives the nearest door to pos through out parameters rather than a return value.
		/// </summary>
		void GetClosestDoor(Vector3 pos, out int index, out Door closestDoor);
		void Block(int index);
		void Unblock(int index);
		void ForceUnblock();
	}
}
