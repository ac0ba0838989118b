/*
 * Drives a crane from player input. Init resolves the crane control and engine components from the
 * vehicle interior and the hook cargo controller from the vehicle body's children, then registers
 * a press handler for the hook button. Each physics step reads six axes and forwards them to the
 * control and engine components, while each frame forwards the rabbit button state to the engine.
 * Init must run first, since every later call goes through the resolved fields.
 */
using Rewired;
using UnityEngine;

namespace VehicleDynamics.Input
{
  [System.Serializable]
  public class CraneInput : BaseInputModule
  {
    [ActionIdProperty(typeof (RewiredActions))]
    public int craneTelescopicBoomInputID = 642;
    [ActionIdProperty(typeof (RewiredActions))]
    public int craneLiftInputID = 643;
    [ActionIdProperty(typeof (RewiredActions))]
    public int craneRotationInputID = 644;
    [ActionIdProperty(typeof (RewiredActions))]
    public int craneHookLiftInputID = 645;
    [ActionIdProperty(typeof (RewiredActions))]
    public int craneThrottleInputID = 26;
    [ActionIdProperty(typeof (RewiredActions))]
    public int craneBrakeInputID;
    [ActionIdProperty(typeof (RewiredActions))]
    public int hookConfirmInputID = 33;
    [ActionIdProperty(typeof (RewiredActions))]
    public int rabbitConfirmInputID = 647;
    private ICraneControlComponent _craneControlComponent;
    private IHookCargoController _hookCargoController;
    private ICraneEngineComponent _craneEngineComponent;

    public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
    {
      base.Init(v, inputService);
      this._craneControlComponent = v.GetInteriorComponent<ICraneControlComponent>();
      // Found by searching the vehicle body's GameObject and its children, not the interior
      // components like the other two fields.
      this._hookCargoController = ((Component) v.VehicleBase).GetComponentInChildren<IHookCargoController>();
      this._craneEngineComponent = v.GetInteriorComponent<ICraneEngineComponent>();
      // Subscribed only after the controller is resolved; the handler reads the field at the
      // moment the button is pressed.
      this.HookControl();
    }

    public override void Update() => this.RabbitControl();

    /// <summary>
    /// Axis values go to the crane in the fixed physics step, while the rabbit button in Update is
    /// read once per rendered frame.
    /// </summary>
    public override void FixedUpdate() => this.CraneMovements();

    private void CraneMovements()
    {
      float axis1 = this.inputService.GetAxis(this.craneLiftInputID);
      this._craneControlComponent.UpdateCraneLift(axis1);
      float axis2 = this.inputService.GetAxis(this.craneTelescopicBoomInputID);
      this._craneControlComponent.UpdateBeams(axis2);
      float axis3 = this.inputService.GetAxis(this.craneRotationInputID);
      this._craneControlComponent.UpdateCraneRotation(axis3);
      float axis4 = this.inputService.GetAxis(this.craneHookLiftInputID);
      this._craneControlComponent.UpdateHook(axis4);
      float axis5 = this.inputService.GetAxis(this.craneBrakeInputID);
      this._craneControlComponent.UpdateBrake(axis5);
      // The throttle axis goes to the engine component, not to the crane control component like
      // the other five axes.
      float axis6 = this.inputService.GetAxis(this.craneThrottleInputID);
      this._craneEngineComponent.UpdateThrottle(axis6);
    }

    private void HookControl() => this.inputService.SubscribeButtonPressed((System.Action<InputEventData>) (ied => this._hookCargoController.HookControl()), this.hookConfirmInputID);

    private void RabbitControl()
    {
      bool button = this.inputService.GetButton(this.rabbitConfirmInputID);
      this._craneEngineComponent.UpdateRabbitMode(button);
    }
  }
}
