/*
 * A front camera on or off flag, settable directly or through FrontCamera.
 */
namespace VehicleDynamics{
	public interface IFrontCamera {
		bool IsFrontCamera {  get; set; }
		
		void FrontCamera(bool rcamera);
	}	
}
