/*
 * Shows or hides one hand accelerator image from the HandAcceleratorLED bus key. The image is
 * paired and subscribed only when the descriptor provides it, and it starts hidden.
 */
namespace TellaDor.HUD
{
    public class HCOM_MachineryHandAcceleratorHandler : GenericPanelHandler
    {
        /// <summary>
        /// Assigned before the base initializer so the overridden steps can read it.
        /// </summary>
        HDES_MachineryHandAccelerator _descriptor;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_MachineryHandAccelerator)descriptor;
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        protected override void InitDict()
        {
            if (_descriptor.HandAccelerator != null)
            {
                AddSprite(DataBusKey.HandAcceleratorLED, _descriptor.HandAccelerator);
            }
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            if (_descriptor.HandAccelerator != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.HandAcceleratorLED, ApplyOnPanel);
            }
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            if (_descriptor.HandAccelerator != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.HandAcceleratorLED, ApplyOnPanel);
            }
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            // Hides the image at start regardless of the bus value.
            ForceDisplayIndicators(false);
        }

        protected override void DisplayIndicators(bool state)
        {
            // The visible state comes from GetValue on HandAcceleratorLED, with state handed in as
            // its second argument, rather than from state alone as in ForceDisplayIndicators.
            SetActive(_descriptor.HandAccelerator, GetValue<bool>(DataBusKey.HandAcceleratorLED, state));
        }

        protected override void ForceDisplayIndicators(bool state)
        {
            SetActive(_descriptor.HandAccelerator, state);
        }
    }
}
