using TrainingManager;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>A trigger zone of the exercise in the training manager's editor.</summary>
    public class TriggerController : ItemController
    {
        public void Restore(TMTrigger item) => base.Restore(item);
    }
}
