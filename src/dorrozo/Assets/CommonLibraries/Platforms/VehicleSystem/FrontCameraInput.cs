/*
 * Each frame after the ready check, tells the front camera component whether its button is held.
 */
using Rewired;

namespace VehicleDynamics.Input
{
  [System.Serializable]
  public class FrontCameraInput : VehicleComponentInput<IFrontCamera>
  {
    [ActionIdProperty(typeof (RewiredActions))]
    public int frontCamera = 636;

    public override void Update()
    {
      if (!this.IsReady())
        return;
      this.component.FrontCamera(this.inputService.GetButton(this.frontCamera));
    }
  }
}
