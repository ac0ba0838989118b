// Stand-in for Unity's UI module layout groups: children are stacked one after another by their sizes.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        // 0 stacks children left to right, 1 top to bottom.
        internal abstract int stackAxis { get; }

        List<RectTransform> Children()
        {
            var list = new List<RectTransform>();
            foreach (Transform child in transform)
                if (child is RectTransform r && child.gameObject.activeInHierarchy) list.Add(r);
            return list;
        }

        public virtual void CalculateLayoutInputVertical() { }
        public virtual void SetLayoutHorizontal() => Place(0);
        public virtual void SetLayoutVertical() => Place(1);

        // Each child is anchored to the group's left (axis 0) or top (axis 1) edge and set at its running offset.
        void Place(int axis)
        {
            float offset = 0f;
            foreach (var child in Children())
            {
                float size = child.sizeDelta[axis];
                Vector2 min = child.anchorMin, max = child.anchorMax, pos = child.anchoredPosition;
                min[axis] = max[axis] = axis == 0 ? 0f : 1f;
                child.anchorMin = min;
                child.anchorMax = max;
                pos[axis] = axis == 0 ? offset + size * child.pivot.x : -offset - size * (1f - child.pivot.y);
                child.anchoredPosition = pos;
                if (axis == stackAxis) offset += size;
            }
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        internal override int stackAxis => 0;
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        internal override int stackAxis => 1;
    }
}
