/*
 * Switches an auxiliary camera on or off and exposes its flag.
 */
namespace VehicleDynamics
{
	public interface IAuxCamera
	{
		bool IsAuxCamera{ get; set; }
		void AuxCamera(bool auxCam);


	}
}
