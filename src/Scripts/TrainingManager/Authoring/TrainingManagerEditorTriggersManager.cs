/*
 * Merges a placed trigger into the saved list by name and position, with the angle set by the
 * shared step, then sets size and enabled state and returns the matched or new id.
 */
using System.Collections.Generic;
using TrainingManager;
using UnityEngine;

namespace TellaDor.Services.TrainingManager
{
    public class TrainingManagerEditorTriggersManager : TrainingManagerEditorItemsManager<TMTrigger>
    {
        public TrainingManagerEditorTriggersManager(List<TMTrigger> triggers) : base(triggers) { }

        public int AddOrModify(string name, Vector3 position, Vector3 angle, Vector3 size, bool enabled)
        {
            TMTrigger trigger = AddOrModify(name, position, angle);
            trigger.Size = size;
            trigger.Enabled = enabled;
            return trigger.Id;
        }
    }
}
