/*
 * Base for input modules that read actions from IInputService and write integers into the
 * vehicle's Input data channel. Init must supply both the vehicle and the service before Update or
 * any helper is used. Update, FixedUpdate and Dispose are empty hooks for subclasses to override.
 */
namespace VehicleDynamics.Input
{
	using System;
	using System.Collections.Generic;
	using Rewired;
	using TellaDor.Services;
	using VehiclePhysics;

	[Serializable]
	public abstract class BaseInputModule
	{
		public bool enabled = true;

		protected IVehicle vehicle;
		protected IInputService inputService;
		protected bool isReady;

		public virtual void Init( IVehicle v, IInputService inputService )
		{
			vehicle = v;
			this.inputService = inputService;
		}

		public virtual void Update()
		{
		}

		public virtual void FixedUpdate()
		{
		}

		public virtual void Dispose()
		{
		}

		public virtual bool IsReady()
		{
			return isReady;
		}

		protected bool IsButton( int actionId )
		{
			return inputService.GetButton( actionId );
		}

		protected bool IsButtonDown( int actionId )
		{
			return inputService.GetButtonDown( actionId );
		}

		protected virtual void SetValue( int idValue, int value )
		{
			// All modules write vehicle input through this one call, which subclasses can
			// override.
			vehicle.VehicleBase.data.Set( Channel.Input, idValue, value );
		}

		protected void SetListValue( List<InputToValue> inputs, Action<int> setValue )
		{
			// The first entry whose button went down this frame sets its value; later entries are
			// skipped even if their buttons were also pressed.
			foreach( InputToValue input in inputs )
			{
				if( IsButtonDown( input.actionId ) )
				{
					setValue( input.value );
					return;
				}
			}
		}

		[Serializable]
		public class InputToValue
		{
			[ActionIdProperty( typeof( RewiredActions ) )]
			public int actionId;
			public int value;
		}

		[Serializable]
		public class SeveralInputToValue
		{
			[ActionIdProperty( typeof( RewiredActions ) )]
			public int[] actionsId;
			public int value;
		}

		[Serializable]
		public class InputToDefaultValue
		{
			public string name;
			[ActionIdProperty( typeof( RewiredActions ) )]
			public int actionId;

			public InputToDefaultValue( string name, int actionId )
			{
				this.name = name;
				this.actionId = actionId;
			}
		}
	}
}
