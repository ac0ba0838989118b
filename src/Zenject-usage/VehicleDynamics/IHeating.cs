/*
 * Mirror, windshield and auxiliary heating, each a read-only flag with its own setter.
 */
using UnityEngine;

namespace VehicleDynamics{
	public interface IHeating : IComponent
	{
		bool MirrorHeating { get; }
		bool WindshieldHeating { get; }
		bool AuxHeating { get; }

		void SetMirrorHeating(bool state);
		void SetWindshieldHeating(bool state);
		void SetAuxHeating(bool state);
	}
}
