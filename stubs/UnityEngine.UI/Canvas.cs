// Stand-in for the UnityEngine types of Unity's UI modules: RectTransform, Canvas, CanvasGroup, CanvasRenderer, Sprite, SpriteAtlas, TextAnchor.
using System.Collections.Generic;

namespace UnityEngine
{
    // A Transform with UI anchors. anchoredPosition is the local position seen from the anchor reference point in the parent's rect.
    public sealed class RectTransform : Transform
    {
        [SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin { get => m_AnchorMin; set => KeepPosition(() => m_AnchorMin = value); }
        public Vector2 anchorMax { get => m_AnchorMax; set => KeepPosition(() => m_AnchorMax = value); }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        internal Vector2 pivot => m_Pivot;

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform r) { m_AnchorMin = r.m_AnchorMin; m_AnchorMax = r.m_AnchorMax; m_SizeDelta = r.m_SizeDelta; m_Pivot = r.m_Pivot; }
        }

        public Vector2 anchoredPosition
        {
            get { var p = localPosition; var r = AnchorReference(); return new Vector2(p.x - r.x, p.y - r.y); }
            set { var r = AnchorReference(); localPosition = new Vector3(value.x + r.x, value.y + r.y, localPosition.z); }
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot);
            set
            {
                var delta = value - offsetMin;
                var pos = anchoredPosition;
                m_SizeDelta -= delta;
                anchoredPosition = pos + Vector2.Scale(delta, Vector2.one - m_Pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot);
            set
            {
                var delta = value - offsetMax;
                var pos = anchoredPosition;
                m_SizeDelta += delta;
                anchoredPosition = pos + Vector2.Scale(delta, m_Pivot);
            }
        }

        // Size of this rect: sizeDelta plus the part of the parent's size spanned by the anchors.
        internal Vector2 RectSize()
        {
            var parentSize = parent is RectTransform p ? p.RectSize() : Vector2.zero;
            return m_SizeDelta + Vector2.Scale(m_AnchorMax - m_AnchorMin, parentSize);
        }

        // The point, in the parent's local space, that anchoredPosition is measured from.
        Vector2 AnchorReference()
        {
            if (!(parent is RectTransform p)) return Vector2.zero;
            var size = p.RectSize();
            var min = -Vector2.Scale(size, p.m_Pivot);
            var anchor = new Vector2(Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x), Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
            return min + Vector2.Scale(size, anchor);
        }

        void KeepPosition(System.Action change)
        {
            var pos = anchoredPosition;
            change();
            anchoredPosition = pos;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int targetDisplay { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] bool m_BlocksRaycasts = true;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
    }

    // Holds the alpha that Graphic.CrossFadeAlpha fades.
    public sealed class CanvasRenderer : Component
    {
        float alpha = 1f;
        public float GetAlpha() => alpha;
        public void SetAlpha(float value) => alpha = value;
    }

    public sealed class Sprite : Object { }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.U2D
{
    // A packed set of sprites; GetSprite hands back a copy of the sprite with that name, as Unity does.
    public class SpriteAtlas : Object
    {
        readonly List<Sprite> sprites = new List<Sprite>();
        public Sprite GetSprite(string name)
        {
            var found = sprites.Find(s => s != null && s.name == name);
            return found != null ? Instantiate(found) : null;
        }
    }
}
