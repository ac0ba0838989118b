/*
 * Empty goal type used as an identity key, so each instance is a distinct goal.
 */
namespace TellaDor.TrainingManager
{
    public class TMGoal
    {
    }
}
