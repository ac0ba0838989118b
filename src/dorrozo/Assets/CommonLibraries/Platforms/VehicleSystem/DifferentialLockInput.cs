/*
 * Mirrors three differential-lock buttons (front, rear, longitudinal) onto the vehicle's
 * differential lock component. Init copies each button's current held state, and after that, press
 * and release events switch each lock on and off. Subscription and unsubscription register the
 * same six handler pairs, so each lock follows whether its button is held.
 */
using Rewired;
using UnityEngine;

namespace VehicleDynamics.Input
{
  public class DifferentialLockInput : VehicleComponentInput<IDifferentialLock>
  {
    [ActionIdProperty(typeof (RewiredActions))]
    public int FrontDiffLock = 486;
    [ActionIdProperty(typeof (RewiredActions))]
    public int RearDiffLock = 488;
    [ActionIdProperty(typeof (RewiredActions))]
    public int LongDiffLock = 487;

    public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
    {
      // The component is called right after base.Init, so it must be available once that returns.
      base.Init(v, inputService);
      // Reading held state here covers a button already down at start, which raises no press
      // event; without it that lock would stay off until the button is released and pressed again.
      this.component.SetFronLockActive(inputService.GetButton(this.FrontDiffLock));
      this.component.SetRearLockActive(inputService.GetButton(this.RearDiffLock));
      this.component.SetLongLockActive(inputService.GetButton(this.LongDiffLock));
    }

    protected override void SubscribeToInputEvents()
    {
      this.inputService.SubscribeButtonPressed(new System.Action<InputEventData>(this.LongPressed), this.LongDiffLock);
      this.inputService.SubscribeButtonPressed(new System.Action<InputEventData>(this.FrontPressed), this.FrontDiffLock);
      this.inputService.SubscribeButtonPressed(new System.Action<InputEventData>(this.RearPressed), this.RearDiffLock);
      this.inputService.SubscribeButtonReleased(new System.Action<InputEventData>(this.LongReleased), this.LongDiffLock);
      this.inputService.SubscribeButtonReleased(new System.Action<InputEventData>(this.FrontReleased), this.FrontDiffLock);
      this.inputService.SubscribeButtonReleased(new System.Action<InputEventData>(this.RearReleased), this.RearDiffLock);
    }

    protected override void UnsubscribeToInputEvents()
    {
      // New delegates built from the same method and instance compare equal to the subscribed
      // ones, so these calls remove the earlier registrations.
      this.inputService.UnsubscribeButtonPressed(new System.Action<InputEventData>(this.LongPressed), this.LongDiffLock);
      this.inputService.UnsubscribeButtonPressed(new System.Action<InputEventData>(this.FrontPressed), this.FrontDiffLock);
      this.inputService.UnsubscribeButtonPressed(new System.Action<InputEventData>(this.RearPressed), this.RearDiffLock);
      this.inputService.UnsubscribeButtonReleased(new System.Action<InputEventData>(this.LongReleased), this.LongDiffLock);
      this.inputService.UnsubscribeButtonReleased(new System.Action<InputEventData>(this.FrontReleased), this.FrontDiffLock);
      this.inputService.UnsubscribeButtonReleased(new System.Action<InputEventData>(this.RearReleased), this.RearDiffLock);
    }

    /// <summary>
    /// Each handler ignores its event data and sets one lock flag: true on press, false on release.
    /// </summary>
    private void LongPressed(InputEventData obj) => this.component.SetLongLockActive(true);

    private void FrontPressed(InputEventData obj) => this.component.SetFronLockActive(true);

    private void RearPressed(InputEventData obj) => this.component.SetRearLockActive(true);

    private void LongReleased(InputEventData obj) => this.component.SetLongLockActive(false);

    private void FrontReleased(InputEventData obj) => this.component.SetFronLockActive(false);

    private void RearReleased(InputEventData obj) => this.component.SetRearLockActive(false);
  }
}
