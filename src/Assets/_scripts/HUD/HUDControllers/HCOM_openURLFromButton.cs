/*
 * Shows a button that opens a configured URL, both taken from configuration keys named in the
 * descriptor. The click listener is added only when the availability flag is true and removed in
 * OnDestroy under the same condition. ShowComponent shows or hides the button according to that
 * flag.
 */
using TellaDor.Configuration;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_openURLFromButton : AbstractHComponent
    {
        private HDES_OpenURLFromButton _descriptor;

        [Inject]
        private IConfiguration _configuration;

        private bool available;
        
        private string url;

        public override string ComponentID => "HCOM_openURLFromButton";

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            _descriptor = (HDES_OpenURLFromButton)descriptor;

            _configuration.TryGetValue(_descriptor.AvailabilityConfigKey, out available);

            if (available)
            {
                _configuration.TryGetValue(_descriptor.URLConfigKey, out url);

                _descriptor.button?.onClick.AddListener(OpenBrowser);
            }
        }

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent();
            _descriptor.button.gameObject.SetActive(available);
        }

        private void OpenBrowser()
        {
            // With a null or empty URL, a click does nothing.
            if (url != null && url != string.Empty)
            {
                UnityEngine.Application.OpenURL(url);
            }
        }
        
        void OnDestroy()
        {
            // Mirrors the condition under which the listener was added.
            if (available)
            {
                _descriptor.button?.onClick.RemoveListener(OpenBrowser);
            }
        }
    }
}
