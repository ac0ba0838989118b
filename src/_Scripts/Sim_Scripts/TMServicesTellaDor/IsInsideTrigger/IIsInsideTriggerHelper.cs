/// <summary>
/// Declares a check by trigger name, with an optional pallet name that defaults to an empty string.
/// </summary>
public interface IIsInsideTriggerHelper
{
    bool IsInsideTrigger(string triggerName, string pallet = "");
}
