/*
 * Holds enable and disable Selectable references and adds no behaviour.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_InstructorCollision : AbstractHComponentDescriptor
    {
        public Selectable EnableButton;

        public Selectable DisableButton;
    }
}
