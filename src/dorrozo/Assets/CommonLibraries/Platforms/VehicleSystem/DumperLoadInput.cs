/*
 * Sets the dumper's load share from five buttons, one each for 0, 25, 50, 75 and 100 percent, on
 * the frame a button goes down.
 */
using Rewired;

namespace VehicleDynamics.Input
{
  [System.Serializable]
  public class DumperLoadInput : VehicleComponentInput<ILoad>
  {
    [ActionIdProperty(typeof (RewiredActions))]
    public int weight0 = 154;
    [ActionIdProperty(typeof (RewiredActions))]
    public int weight25 = 155;
    [ActionIdProperty(typeof (RewiredActions))]
    public int weight50 = 156;
    [ActionIdProperty(typeof (RewiredActions))]
    public int weight75 = 157;
    [ActionIdProperty(typeof (RewiredActions))]
    public int weight100 = 158;
    private ILoadManager loadManager;
    private System.Collections.Generic.Dictionary<int, System.Action> onPressedActions = new System.Collections.Generic.Dictionary<int, System.Action>();

    public override void Update()
    {
      // Nothing is read until IsReady returns true.
      if (!this.IsReady())
        return;
      if (this.inputService.GetButtonDown(this.weight0))
        this.component.SetLoadPercentage(0.0f, 0);
      if (this.inputService.GetButtonDown(this.weight25))
        this.component.SetLoadPercentage(0.25f, 0);
      if (this.inputService.GetButtonDown(this.weight50))
        this.component.SetLoadPercentage(0.5f, 0);
      if (this.inputService.GetButtonDown(this.weight75))
        this.component.SetLoadPercentage(0.75f, 0);
      // The checks run in rising order and none exits early before the last, so if several buttons
      // go down on one frame the highest share wins; 25 and 75 together leave 0.75.
      if (!this.inputService.GetButtonDown(this.weight100))
        return;
      this.component.SetLoadPercentage(1f, 0);
    }
  }
}
