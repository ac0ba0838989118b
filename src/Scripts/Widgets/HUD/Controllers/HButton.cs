/*
 * Abstract base for HUD buttons that funnels Unity event system input into two virtual hooks.
 * Pointer clicks through OnPointerClick and submit actions through OnSubmit both call the abstract
 * ProcessOnClick, so mouse, keyboard and controller activation share one path. Selection through
 * OnSelect calls ProcessOnSelect, which is empty by default, and OnMove and OnNavigate are empty
 * stubs for subclasses.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TellaDor.ZMS;
using TellaDor.HUD.Services;
using Zenject;
using UnityEngine.Events;
namespace TellaDor.HUD
{
    public abstract class HButton : HWidget, ISubmitHandler, IMoveHandler, ISelectHandler, IPointerClickHandler
    {
        #region Variables

        [Inject]
        protected IEventHUB eventHUB;

        public Text ButtonTitle;

        protected Button _ButtonComponent;

        protected ScrollRect _ScrollView;

        #endregion

        #region Methods
        public abstract void ProcessOnClick();

        /// <summary>
        /// Caches the Button once in Awake so that subclasses can use _ButtonComponent without
        /// repeated GetComponent calls.
        /// </summary>
        private void Awake()
        {
            _ButtonComponent = GetComponent<Button>();
        }

        private void onClick()
        {
            ProcessOnClick();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            ProcessOnClick();
        }

        /// <summary>
        /// Selecting this GameObject through the EventSystem raises OnSelect, which then routes to
        /// ProcessOnSelect.
        /// </summary>
        private void OnHover(bool active)
        {
            if (active)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }
        public virtual void ProcessOnSelect()
        { }

        protected virtual void OnNavigate(KeyCode key)
        {
        }
        public void OnSubmit(BaseEventData eventData)
        {
            ProcessOnClick();
        }

        public virtual void OnMove(AxisEventData eventData)
        {
        }
        public void OnSelect(BaseEventData eventData)
        {
            ProcessOnSelect();
        }
        #endregion
    }
}
