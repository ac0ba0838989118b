/*
 * Holds a vertical layout group and a back control typed as Selectable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_CoursesTeachingPlan : AbstractHComponentDescriptor
    {
        public VerticalLayoutGroup GridGameObject;

        public Selectable BackButton;
    }
}
