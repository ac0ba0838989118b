namespace VehicleDynamics.Input
{
	using System;
	using Rewired;

	/// <summary>
	/// The multifunction lever of the speed control device (cruise control or speed limiter): its button preselects the
	/// device or switches it off; up activates it at the current speed or raises the target speed; front lowers it; back
	/// activates it at the memorized speed.
	/// </summary>
	[Serializable]
	public class SpeedControlInput : VehicleComponentInput<ISpeedControlDevice>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int leverFrontId = 214;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int leverBackId = 215;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int leverUpId = 216;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int leverButtonId = 217;

		public override void Update()
		{
			if( !IsReady() )
				return;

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

			if( inputService.GetButtonDown( leverFrontId ) && component.IsActive )
			{
				if( component.IsCruiseControlEnabled )
					component.DecreaseCruiseSpeed();
				else
					component.DecreaseSpeedLimit();
			}

			if( inputService.GetButtonDown( leverBackId ) && !component.IsActive )
			{
				if( component.IsCruiseControlEnabled )
					component.ActiveAndSetMemorizedSpeedAsCruiseSpeed();
				else
					component.ActiveAndSetMemorizedSpeedAsSpeedLimit();
			}
		}

		private void ActivateAtCurrentSpeed()
		{
			if( component.IsCruiseControlEnabled )
				component.ActiveAndSetCurrentSpeedAsCruiseSpeed();
			else
				component.ActiveAndSetCurrentSpeedAsSpeedLimit();
		}
	}
}
