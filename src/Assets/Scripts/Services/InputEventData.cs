namespace TellaDor.Services
{
    // What an input event hands to the handlers subscribed to IInputService.
    public class InputEventData
    {
    }
}
