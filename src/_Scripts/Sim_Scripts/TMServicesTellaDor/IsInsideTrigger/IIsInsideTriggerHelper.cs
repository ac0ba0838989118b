/// <summary>Tells whether the trainee's machine stands wholly inside a trigger zone of the exercise, by its name.</summary>
public interface IIsInsideTriggerHelper
{
    bool IsInsideTrigger(string triggerName, string pallet = "");
}
