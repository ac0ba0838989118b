/*
 * Shows or hides its GameObject in response to pedal indication messages. It passes target ranges
 * from the optional driver target service to the pedal handler for the matching target. The
 * handler map is filled in ShowComponent, so target changes that arrive before that are ignored.
 */
using System.Collections.Generic;
using TellaDor.Services;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PedalIndicationPanel : AbstractHComponentWithMessagingSupport
    {
        /// <summary>
        /// Optional injection; when it is absent, no target changes arrive and the handlers never
        /// get ranges.
        /// </summary>
        [InjectOptional] private IDriverTargetService _driverTargetService;
        private readonly Dictionary<DriverTargetService.TargetKey, HCOM_PedalHandler> _handlers = new Dictionary<DriverTargetService.TargetKey, HCOM_PedalHandler>();
        
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            if (_driverTargetService != null)
            {
                _driverTargetService.OnTargetChange += DriverTargetServiceOnTargetChange;
            }
            base.InitializeComponent(screen, descriptor);
        }

        public override void ShowComponent(object screenData)
        {
            // Dictionary.Add throws on a key that is already present, so this expects a single
            // ShowComponent call. The handlers are looked up on this same GameObject, and the
            // panel then stays hidden until a message shows it.
            _handlers.Add(DriverTargetService.TargetKey.Accelerator, GetComponent<HCOM_AcceleratorHandler>());
            _handlers.Add(DriverTargetService.TargetKey.Clutch, GetComponent<HCOM_ClutchHandler>());
            _handlers.Add(DriverTargetService.TargetKey.Brake, GetComponent<HCOM_BrakeHandler>());
            gameObject.SetActive(false);
        }

        public override void ShowMessage(IHUDMessage message)
        {
            if (message is PedalIndicationMessageData)
            {
                HUDTools.SetActive(gameObject, true);
            }
        }

        public override void HideMessage(IHUDMessage message)
        {
            if (message is PedalIndicationMessageData)
            {
                HUDTools.SetActive(gameObject, false);
            }
        }

        private void DriverTargetServiceOnTargetChange(DriverTargetService.TargetKey targetType, ITargetValue targetValue)
        {
            // The cast throws unless the service supplies a RangeTargetValue; targets with no
            // registered handler are ignored.
            RangeTargetValue range = (RangeTargetValue)targetValue;
            
            if (_handlers.TryGetValue(targetType, out HCOM_PedalHandler handler))
            {
                handler.SetObjetive(targetType, range.MinValue, range.MaxValue);
            }
        }
    }
}
