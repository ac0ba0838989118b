/*
 * Each frame it turns the turtle button into a mode, Turtle while the button is held and Rabbit
 * otherwise. The mode is sent to the component, through its prioritized interface when the
 * component implements one.
 */
namespace VehicleDynamics.Input
{
	using System;
	using Rewired;
	using TellaDor.Services;

	
	[Serializable]
	public class RabbitTurtleInput : VehicleComponentInput<IRabbitTurtleControl>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int RabbitModeInput = 301;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int TurtleModeInput = 302;


		RabbitTurtleControl rabbitTurtleControl;
		RabbitTurtleControl.Mode prevMode;
		bool prevValue;

		bool _isPrioritized;
		IRabbitTurtleControlPrioritized _prioritizedComponent;

		public override void Update()
		{
			var mode = ChangePosition();

			if( _isPrioritized )
				_prioritizedComponent.SetMode( mode, false );
			else 
				component.SetMode( mode );
		}

		RabbitTurtleControl.Mode ChangePosition()
		{
			var value = inputService.GetButton( TurtleModeInput );
			// The mode follows whether the button is held rather than toggling, so releasing the
			// button returns to Rabbit.
			return value ? RabbitTurtleControl.Mode.Turtle : RabbitTurtleControl.Mode.Rabbit;
		}

		public override void Init( IVehicle v, IInputService inputService)
		{
			base.Init( v, inputService );
			// The interface is checked once at Init so that Update needs no cast per frame.
			// base.Init must run first, because it is what fills the component field.
			_prioritizedComponent = component as IRabbitTurtleControlPrioritized;
			_isPrioritized = _prioritizedComponent!= null;
		}
	}
}
