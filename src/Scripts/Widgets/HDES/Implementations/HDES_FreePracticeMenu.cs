/*
 * Holds a vertical layout group plus accept and cancel selectables, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_FreePracticeMenu : AbstractHComponentDescriptor
    {
        public VerticalLayoutGroup GridGameObject;

        public Selectable AcceptButton;

        public Selectable CancelButton;
    }
}
