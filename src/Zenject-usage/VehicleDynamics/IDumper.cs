/*
 * Dump body contract: one input setter drives it; rotation, position and status are read out,
 * along with floating, fixed, up and down flags.
 */
using UnityEngine;

namespace VehicleDynamics{
	public interface IDumper {
		Quaternion DumpLocalRotation { get; }
		float DumpPosition { get; }
		
		void SetDumpInput(float input);
		bool FloatingDump { get; set; }
		bool FixedDump { get; set; }
		bool IsDumpGoingUp { get; set; }
		bool IsDumpGoingDown { get; set; }
		float DumpStatus { get; }

		
	}
}
