/*
 * Fall-off state, with FallOff and GetUp methods and matching events.
 */
using UnityEngine;
using System;

namespace VehicleDynamics{
	public interface IFallOff
	{
		bool IsFallOff { get; }
		event Action OnFallOff;
		event Action OnGetUp;

		void FallOff();
		void GetUp();
	}
}
