using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// A widget of the HUD (button, digit, list entry) that the GUI service creates in a component's view and that the
    /// component fills in with its data.
    /// </summary>
    public abstract class HWidget : MonoBehaviour
    {
        [Inject]
        protected ILocalizationService _localization;

        [Inject]
        protected IGUIService _guiService;

        /// <summary>The component whose view holds the widget.</summary>
        public AbstractHComponent ParentComponent { get; set; }

        /// <summary>The widget's navigation among its list's widgets, as its component set it (its button's may change).</summary>
        public UnityEngine.UI.Navigation KeyNavegation { get; set; }

        /// <summary>What scrolls the list that holds the widget when the widget is dragged; null when it has none.</summary>
        public UIDragScrollView UIDragScrollViewComponent
        {
            get { return GetComponent<UIDragScrollView>(); }
        }

        public abstract void ApplyData(object data);

        public abstract void RefreshData(object data);
    }
}
