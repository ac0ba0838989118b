/*
 * Battery level contract: a fill rate, full and empty checks, and setters for each.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface IBattery {
		float FillRate { get; }

		bool IsFull();
		bool IsEmpty();

		void SetFull();
		void SetEmpty();
		void SetFillRate(float rate);
	}
}
