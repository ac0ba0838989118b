/*
 * Two switchable states, blackout and dash, each with a getter and a setter.
 */
using UnityEngine;

namespace VehicleDynamics{
	public interface IBlackout : IComponent
	{
		bool Blackout { get; }
		bool Dash { get; }

		void SetBlackout(bool state);
		void SetDash(bool state);
	}
}
