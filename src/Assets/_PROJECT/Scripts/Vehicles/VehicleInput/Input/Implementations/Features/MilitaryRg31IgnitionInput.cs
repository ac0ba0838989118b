/*
 * Feeds the RG31 ignition controller component from four buttons. Both battery switches and the
 * ignition are polled on each frame. The key flag is read once in Init and then kept current by
 * the press and release handlers, which UnsubscribeToInputEvents removes using the same action id.
 */
using UnityEngine;
using Rewired;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
	public class MilitaryRg31IgnitionInput : VehicleComponentInput<MilitaryRG31IgnitionControllerComponent>
	{
		[ActionIdProperty(typeof(RewiredActions))]
		public int Battery1 = 491;
		[ActionIdProperty(typeof(RewiredActions))]
		public int Battery2 = 490;
		[ActionIdProperty(typeof(RewiredActions))]
		public int KeyActive = 480;
		[ActionIdProperty(typeof(RewiredActions))]
		public int Ignition = 482;

		public override void Init(IVehicle v, IInputService inputService)
		{
			base.Init(v, inputService);
			// The initial read covers a key that is already held when the vehicle starts, since
			// the handlers react only to later presses and releases.
			component.KeyActive = inputService.GetButton(KeyActive);
		}

		public override void Update()
		{
			component.Battery1Enabled = inputService.GetButton(Battery1);
			component.Battery2Enabled = inputService.GetButton(Battery2);
			component.Ignition = inputService.GetButton(Ignition);
		}

		protected override void SubscribeToInputEvents()
		{
			inputService.SubscribeButtonPressed(KeyPressed, KeyActive);
			inputService.SubscribeButtonReleased(KeyReleased, KeyActive);
		}

		private void KeyReleased(InputEventData obj)
		{
			component.KeyActive = false;
		}

		private void KeyPressed(InputEventData obj)
		{
			component.KeyActive = true;
		}

		protected override void UnsubscribeToInputEvents()
		{
			inputService.UnsubscribeButtonPressed(KeyPressed, KeyActive);
			inputService.UnsubscribeButtonReleased(KeyReleased, KeyActive);
		}
	}
}
