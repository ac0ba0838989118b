/*
 * Restores a trigger's editor controller from its saved item, taking over its id.
 */
using TrainingManager;

namespace TellaDor.Services.TrainingManager
{
    public class TriggerController : ItemController
    {
        public void Restore(TMTrigger item) => base.Restore(item);
    }
}
