/*
 * Feeds three buttons to the LMV ignition controller component. Update polls the master and
 * ignition buttons on each frame. The key state is seeded in Init and afterwards changes only
 * through the press and release handlers. Subscribe and unsubscribe use the same handlers and
 * action id, so the handlers can be detached again.
 */
using UnityEngine;
using Rewired;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
	public class MilitaryLMVIgnitionInput : VehicleComponentInput<MilitaryLMVIgnitionControllerComponent>
	{
		[ActionIdProperty(typeof(RewiredActions))]
		public int TGCMaster = 481;
		[ActionIdProperty(typeof(RewiredActions))]
		public int KeyActive = 480;
		[ActionIdProperty(typeof(RewiredActions))]
		public int Ignition = 482;

		public override void Init(IVehicle v, IInputService inputService)
		{
			base.Init(v, inputService);
			// The state is seeded here because the handlers fire only on later changes; without
			// it, a key already held at start would read false.
			component.KeyInputState = inputService.GetButton(KeyActive);
		}

		public override void Update()
		{
			component.TgcEnabled = inputService.GetButton(TGCMaster);
			component.Ignition = inputService.GetButton(Ignition);
		}

		protected override void SubscribeToInputEvents()
		{
			inputService.SubscribeButtonPressed(KeyPressed, KeyActive);
			inputService.SubscribeButtonReleased(KeyReleased, KeyActive);
		}

		private void KeyReleased(InputEventData obj)
		{
			component.KeyInputState = false;
		}

		private void KeyPressed(InputEventData obj)
		{
			component.KeyInputState = true;
		}

		protected override void UnsubscribeToInputEvents()
		{
			inputService.UnsubscribeButtonPressed(KeyPressed, KeyActive);
			inputService.UnsubscribeButtonReleased(KeyReleased, KeyActive);
		}
	}
}
