/*
 * Recomputes every frame which ignition-blocking causes apply and reports them to the excavator's
 * ignition-failure component. A held skip button clears all three causes. Otherwise the hand
 * accelerator, the auto-idle button, and the hydraulic lock together with six stick and pedal axes
 * decide each cause.
 */
using System;
using Rewired;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
  [System.Serializable]
  public class IgnitionBlocketInput : VehicleComponentInput<IExcavatorIgnitionFailure>
  {
    [ActionIdProperty(typeof (RewiredActions))]
    public int handAcceleratorInput = 492;
    [ActionIdProperty(typeof (RewiredActions))]
    public int IdlingModeInput = 500;
    [ActionIdProperty(typeof (RewiredActions))]
    public int BlockSticksInputId = 501;
    [ActionIdProperty(typeof (RewiredActions))]
    public int SkipIgnitionBlockInputId = 502;
    [ActionIdProperty(typeof (RewiredActions))]
    public int StickBoomInputId = 252;
    [ActionIdProperty(typeof (RewiredActions))]
    public int StickArmInputId = 257;
    [ActionIdProperty(typeof (RewiredActions))]
    public int StickBucketInputId = 253;
    [ActionIdProperty(typeof (RewiredActions))]
    public int StickSwingInputId = 258;
    [ActionIdProperty(typeof (RewiredActions))]
    public int StickOpenBucketInputId = 503;
    [ActionIdProperty(typeof (RewiredActions))]
    public int StickCloseBucketInputId = 504;

    public override void Update()
    {
      if (this.inputService.GetButton(this.SkipIgnitionBlockInputId))
      {
        // Zero is passed as the value with every cleared cause.
        this.component.SetIgnitionFailure(ExcavatorIgnitionFailure.Cause.EnabledAccelerator, false, 0.0f);
        this.component.SetIgnitionFailure(ExcavatorIgnitionFailure.Cause.EnabledAutoIdle, false, 0.0f);
        this.component.SetIgnitionFailure(ExcavatorIgnitionFailure.Cause.UnlockedHydraulics, false, 0.0f);
      }
      else
      {
        // The accelerator cause is set at 0.1 or more, and the raw axis is passed along; 0.1 sets
        // it, 0.05 does not.
        this.component.SetIgnitionFailure(ExcavatorIgnitionFailure.Cause.EnabledAccelerator, ((double) this.inputService.GetAxis(this.handAcceleratorInput) >= 0.10000000149011612 ? 1 : 0) != 0, this.inputService.GetAxis(this.handAcceleratorInput));
        this.component.SetIgnitionFailure(ExcavatorIgnitionFailure.Cause.EnabledAutoIdle, this.inputService.GetButton(this.IdlingModeInput), 0.0f);
        // Hydraulics count as unlocked when the block-sticks button is not held, and also when it
        // is held but a stick or pedal is moved.
        this.component.SetIgnitionFailure(ExcavatorIgnitionFailure.Cause.UnlockedHydraulics, (!this.inputService.GetButton(this.BlockSticksInputId) ? 1 : (this.AnyStickOrPedalPressed() ? 1 : 0)) != 0, 0.0f);
      }
    }

    /// <summary>
    /// Any axis magnitude strictly above 0.1 counts, in either direction, so -0.2 on the boom trips
    /// it while exactly 0.1 does not, unlike the accelerator's inclusive test.
    /// </summary>
    private bool AnyStickOrPedalPressed() => (double) Math.Abs(this.inputService.GetAxis(this.StickBoomInputId)) > 0.10000000149011612 || (double) Math.Abs(this.inputService.GetAxis(this.StickArmInputId)) > 0.10000000149011612 || (double) Math.Abs(this.inputService.GetAxis(this.StickBucketInputId)) > 0.10000000149011612 || (double) Math.Abs(this.inputService.GetAxis(this.StickSwingInputId)) > 0.10000000149011612 || (double) Math.Abs(this.inputService.GetAxis(this.StickOpenBucketInputId)) > 0.10000000149011612 || (double) Math.Abs(this.inputService.GetAxis(this.StickCloseBucketInputId)) > 0.10000000149011612;
  }
}
