/*
 * Keeps the mixer on while its button is held: Init sets the current state and subscribes press
 * and release handlers, and Dispose removes them.
 */
using System;
using Rewired;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
   [Serializable]
   public class MixerInput : BaseInputModule
   {
      [ActionIdProperty(typeof(RewiredActions))]
      public int mixerOn = 582;

      private IMixer mixer;

      public override void Init(IVehicle v, IInputService inputService)
      {
         base.Init(v, inputService);
			mixer = v.GetInteriorComponent<IMixer>();
			// The current state is read directly because the handlers fire only on later changes
			// of the button.
			mixer.SetMixerOn(inputService.GetButton(mixerOn));
			inputService.SubscribeButtonPressed(MixerPressed, mixerOn);
			inputService.SubscribeButtonReleased(MixerReleased, mixerOn);
		}

		private void MixerReleased(InputEventData obj)
		{
			mixer.SetMixerOn(false);
		}

		private void MixerPressed(InputEventData obj)
		{
			mixer.SetMixerOn(true);
		}

		public override void Dispose()
		{
			// Without an input service there is nothing to unsubscribe from, so Dispose returns
			// early.
			if (inputService == null)
				return;

			inputService.UnsubscribeButtonPressed(MixerPressed, mixerOn);
			inputService.UnsubscribeButtonReleased(MixerReleased, mixerOn);
		}
	}
}
