/*
 * Reads and sets the backhoe mode, typed by BackhoeLoaderModeComponent.BackhoeModeType.
 */
using UnityEngine;

namespace VehicleDynamics
{
	public interface IBackhoeLoaderMode {
		BackhoeLoaderModeComponent.BackhoeModeType BackhoeMode { get; }
		void SetBackhoeMode(BackhoeLoaderModeComponent.BackhoeModeType mode);
	}
}
