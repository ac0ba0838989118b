/*
 * Clickable HUD value. On a pointer click, it stores Value under ParamName in the context's
 * modified exercise parameters, replacing any earlier entry, and logs the change. It then raises
 * OnClickPIButton with the object's Selectable, which is null if the object has none.
 */
using System;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_Value : MonoBehaviour, IPointerClickHandler
    {
        public string ParamName;

        public string Value;

        [Inject]
        private IContextService _contextService;

        public event Action<Selectable> OnClickPIButton;

        public void OnPointerClick(PointerEventData eventData)
        {
            _contextService.ModifiedExerciseParameteres[ParamName] = Value;
            Debug.Log("PI " + name + ": " + ParamName + " = " + Value);
            OnClickPIButton?.Invoke(GetComponent<Selectable>());
        }
    }
}
