using System;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// A button of the instructor's panels that carries a value of an exercise parameter: a click sets the running
    /// session's parameter (IContextService.ModifiedExerciseParameteres) to it and tells the panel which button it was.
    /// </summary>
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
