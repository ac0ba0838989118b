/*
 * Wraps a sibling Unity Slider. The first access, forced in Awake, fetches the slider and forwards
 * each value change as OnChangeValue, while clicks on the object raise OnClick. The value and
 * normalizedValue properties pass straight through to the slider.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HSlider : MonoBehaviour, IPointerClickHandler
    {
        public event Action OnChangeValue;

        public event Action OnClick;

        private Slider _slider;

        private Slider Slider
        {
            get
            {
                if (_slider == null)
                {
                    _slider = GetComponent<Slider>();
                    // The subscription happens only when the cached slider is missing, so it runs
                    // once per fetch. Forcing it in Awake means changes made before any script
                    // reads the slider still reach OnChangeValue.
                    _slider.onValueChanged.AddListener(value => OnChangeValue?.Invoke());
                }

                return _slider;
            }
        }

        private void Awake()
        {
            _ = Slider;
        }

        public float value
        {
            get => Slider.value;
            set => Slider.value = value;
        }

        public float normalizedValue
        {
            get => Slider.normalizedValue;
            set => Slider.normalizedValue = value;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            OnClick?.Invoke();
        }
    }
}
