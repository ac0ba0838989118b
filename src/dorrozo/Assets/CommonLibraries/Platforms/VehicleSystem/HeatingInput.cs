/*
 * Mirrors three heating buttons (windshield, mirror, auxiliary) onto the vehicle's heating
 * component. Init copies each button's current held state, and after that, press and release
 * events switch each heater on and off, so each heater follows whether its button is held.
 */
using Rewired;

namespace VehicleDynamics.Input
{
  public class HeatingInput : VehicleComponentInput<IHeating>
  {
    [ActionIdProperty(typeof (RewiredActions))]
    public int windshieldHeating = 534;
    [ActionIdProperty(typeof (RewiredActions))]
    public int mirrorHeating = 533;
    [ActionIdProperty(typeof (RewiredActions))]
    public int auxHeating = 535;

    public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
    {
      // The component is called right after base.Init, so it must be available once that returns.
      base.Init(v, inputService);
      // Reading held state here covers a button already down at start, which raises no press
      // event; without it that heater would stay off until the button is released and pressed
      // again.
      this.component.SetMirrorHeating(inputService.GetButton(this.mirrorHeating));
      this.component.SetWindshieldHeating(inputService.GetButton(this.windshieldHeating));
      this.component.SetAuxHeating(inputService.GetButton(this.auxHeating));
    }

    protected override void SubscribeToInputEvents()
    {
      // Each button gets a press and a release handler; UnsubscribeToInputEvents must list the
      // same pairs for both to be removed.
      this.inputService.SubscribeButtonPressed(new System.Action<InputEventData>(this.MirrorHeatingPressed), this.mirrorHeating);
      this.inputService.SubscribeButtonReleased(new System.Action<InputEventData>(this.MirrorHeatingReleased), this.mirrorHeating);
      this.inputService.SubscribeButtonPressed(new System.Action<InputEventData>(this.WindshieldHeatingPressed), this.windshieldHeating);
      this.inputService.SubscribeButtonReleased(new System.Action<InputEventData>(this.WindshieldHeatingReleased), this.windshieldHeating);
      this.inputService.SubscribeButtonPressed(new System.Action<InputEventData>(this.AuxHeatingPressed), this.auxHeating);
      this.inputService.SubscribeButtonReleased(new System.Action<InputEventData>(this.AuxHeatingReleased), this.auxHeating);
    }

    protected override void UnsubscribeToInputEvents()
    {
      // New delegates from the same method and instance compare equal to the subscribed ones, so
      // these calls remove them.
      this.inputService.UnsubscribeButtonPressed(new System.Action<InputEventData>(this.MirrorHeatingPressed), this.mirrorHeating);
      this.inputService.UnsubscribeButtonReleased(new System.Action<InputEventData>(this.MirrorHeatingReleased), this.mirrorHeating);
      this.inputService.UnsubscribeButtonPressed(new System.Action<InputEventData>(this.WindshieldHeatingPressed), this.windshieldHeating);
      this.inputService.UnsubscribeButtonReleased(new System.Action<InputEventData>(this.WindshieldHeatingReleased), this.windshieldHeating);
      this.inputService.UnsubscribeButtonPressed(new System.Action<InputEventData>(this.AuxHeatingPressed), this.auxHeating);
      this.inputService.UnsubscribeButtonReleased(new System.Action<InputEventData>(this.AuxHeatingReleased), this.auxHeating);
    }

    /// <summary>
    /// Each handler ignores the event data and sets one flag: false on release, true on press.
    /// </summary>
    private void MirrorHeatingReleased(InputEventData obj) => this.component.SetMirrorHeating(false);

    private void MirrorHeatingPressed(InputEventData obj) => this.component.SetMirrorHeating(true);

    private void WindshieldHeatingReleased(InputEventData obj) => this.component.SetWindshieldHeating(false);

    private void WindshieldHeatingPressed(InputEventData obj) => this.component.SetWindshieldHeating(true);

    private void AuxHeatingReleased(InputEventData obj) => this.component.SetAuxHeating(false);

    private void AuxHeatingPressed(InputEventData obj) => this.component.SetAuxHeating(true);
  }
}
