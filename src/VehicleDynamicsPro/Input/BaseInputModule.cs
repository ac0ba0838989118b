namespace VehicleDynamics.Input
{
	using System;
	using System.Collections.Generic;
	using Rewired;
	using TellaDor.Services;
	using VehiclePhysics;

	/// <summary>
	/// One input module of a vehicle's input rig (BaseInput): it reads the actions it names (RewiredActions ids) through
	/// the input service and sets one part of the vehicle. The rig injects it, hands it the vehicle and the input service
	/// (Init), calls its Update and FixedUpdate every frame and Dispose when the rig is destroyed. The rig leaves out the
	/// modules that are not enabled.
	/// </summary>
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

		/// <summary>Sets an entry of the input channel of the vehicle's physics (VehiclePhysics.InputData).</summary>
		protected virtual void SetValue( int idValue, int value )
		{
			vehicle.VehicleBase.data.Set( Channel.Input, idValue, value );
		}

		/// <summary>Hands the value of the first input of the list whose button has just been pressed.</summary>
		protected void SetListValue( List<InputToValue> inputs, Action<int> setValue )
		{
			foreach( InputToValue input in inputs )
			{
				if( IsButtonDown( input.actionId ) )
				{
					setValue( input.value );
					return;
				}
			}
		}

		/// <summary>An action and the value that its button stands for.</summary>
		[Serializable]
		public class InputToValue
		{
			[ActionIdProperty( typeof( RewiredActions ) )]
			public int actionId;
			public int value;
		}

		/// <summary>Actions whose buttons, all held together, stand for a value (e.g. a gear of the gear stick).</summary>
		[Serializable]
		public class SeveralInputToValue
		{
			[ActionIdProperty( typeof( RewiredActions ) )]
			public int[] actionsId;
			public int value;
		}

		/// <summary>A named input with the action it takes unless another one is set.</summary>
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
