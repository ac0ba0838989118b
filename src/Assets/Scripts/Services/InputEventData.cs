// What an input event hands to the handlers subscribed to IInputService: the action and its axis value at the event.
// It is in the global namespace: its callers name it without importing TellaDor.Services (the input modules of
// VehicleDynamics.Input, the mining scripts).
public class InputEventData
{
    private readonly int actionId;
    private readonly float axis;

    public InputEventData() : this(-1, 0f)
    {
    }

    public InputEventData(int actionId, float axis)
    {
        this.actionId = actionId;
        this.axis = axis;
    }

    public int GetActionId()
    {
        return actionId;
    }

    public float GetAxis()
    {
        return axis;
    }
}
