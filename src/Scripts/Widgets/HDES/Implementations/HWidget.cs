/*
 * Base for HUD widgets: Zenject injects localization and GUI services, a parent component and
 * navigation are set from outside, and each subclass fills itself through ApplyData and
 * RefreshData.
 */
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public abstract class HWidget : MonoBehaviour
    {
        [Inject]
        protected ILocalizationService _localization;

        [Inject]
        protected IGUIService _guiService;

        public AbstractHComponent ParentComponent { get; set; }

        public UnityEngine.UI.Navigation KeyNavegation { get; set; }

        /// <summary>
        /// Calls GetComponent on every access, so cache the result if it is used often; it is null
        /// when no UIDragScrollView is attached.
        /// </summary>
        public UIDragScrollView UIDragScrollViewComponent
        {
            get { return GetComponent<UIDragScrollView>(); }
        }

        public abstract void ApplyData(object data);

        public abstract void RefreshData(object data);
    }
}
