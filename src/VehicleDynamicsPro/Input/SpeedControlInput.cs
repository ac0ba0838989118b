/*
 * Reads a multifunction lever for a device that works as either cruise control or a speed limit,
 * as IsCruiseControlEnabled chooses. The button turns it off or preselects it. Up activates it at
 * the current speed or raises the set speed. Front lowers the set speed while active, and back
 * activates it at the memorized speed while inactive.
 */
namespace VehicleDynamics.Input
{
	using System;
	using Rewired;

	[Serializable]
	public class SpeedControlInput : VehicleComponentInput<ISpeedControlDevice>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int leverFrontId = RewiredActions.Multifunction_Lever_Lever_Front;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int leverBackId = RewiredActions.Multifunction_Lever_Lever_Back;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int leverUpId = RewiredActions.Multifunction_Lever_Lever_Up;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int leverButtonId = RewiredActions.Multifunction_Lever_Lever_Button;

		public override void Update()
		{
			if( !IsReady() )
				return;

			// A button press while active deactivates; while inactive it only preselects, it does
			// not activate.
			if( inputService.GetButtonDown( leverButtonId ) )
			{
				if( component.IsActive )
					component.Deactive();
				else
					component.Preselect();
			}

			if( inputService.GetButtonDown( leverUpId ) )
			{
				if( !component.IsActive )
					ActivateAtCurrentSpeed();
				else if( component.IsCruiseControlEnabled )
					component.IncreaseCruiseSpeed();
				else
					component.IncreaseSpeedLimit();
			}

			// Front does nothing while inactive.
			if( inputService.GetButtonDown( leverFrontId ) && component.IsActive )
			{
				if( component.IsCruiseControlEnabled )
					component.DecreaseCruiseSpeed();
				else
					component.DecreaseSpeedLimit();
			}

			// Back does nothing while active.
			if( inputService.GetButtonDown( leverBackId ) && !component.IsActive )
			{
				if( component.IsCruiseControlEnabled )
					component.ActiveAndSetMemorizedSpeedAsCruiseSpeed();
				else
					component.ActiveAndSetMemorizedSpeedAsSpeedLimit();
			}
		}

		/// <summary>
		/// Chooses the current-speed activation that matches the mode.
		/// </summary>
		private void ActivateAtCurrentSpeed()
		{
			if( component.IsCruiseControlEnabled )
				component.ActiveAndSetCurrentSpeedAsCruiseSpeed();
			else
				component.ActiveAndSetCurrentSpeedAsSpeedLimit();
		}
	}
}
