// Stand-in for Unity's UI module graphics: Graphic, MaskableGraphic, Image, RawImage and Text hold what they would draw.
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Material m_Material;
        Coroutine fade;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual Material material { get => m_Material; set => m_Material = value; }

        // A UI element lives on a RectTransform; a plain Transform is swapped for one on first use.
        public RectTransform rectTransform
        {
            get
            {
                if (!(transform is RectTransform)) gameObject.AddComponent<RectTransform>();
                return (RectTransform)transform;
            }
        }

        /// <summary>
        /// Unity's Graphic requires a CanvasRenderer on its object. This stub requires none, so one
        /// is added the first time it is asked for.
        /// </summary>
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

        // Fades the rendered alpha (not color) to the target over the duration; an inactive graphic jumps to it.
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            var target = canvasRenderer;
            if (fade != null) { StopCoroutine(fade); fade = null; }
            if (duration <= 0f || !isActiveAndEnabled) { target.SetAlpha(alpha); return; }
            fade = StartCoroutine(Fade(target, alpha, duration, ignoreTimeScale));
        }

        IEnumerator Fade(CanvasRenderer target, float to, float duration, bool ignoreTimeScale)
        {
            float from = target.GetAlpha(), elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                target.SetAlpha(Mathf.Lerp(from, to, elapsed / duration));
                yield return null;
            }
            fade = null;
        }
    }

    /// <summary>
    /// Empty in this stub. Unity's MaskableGraphic adds the maskable flag and mask clipping.
    /// </summary>
    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get => m_Texture; set => m_Texture = value; }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public TextAnchor alignment { get => m_Alignment; set => m_Alignment = value; }
    }
}
