/*
 * A single-stick track control for the AGX tracks component. Once ready, it steps the forward and
 * sideways axes at ±0.5 and maps the pair to a direction of -1, 0 or 1 for each track. It then
 * passes both the raw axes and those directions to the component.
 */
namespace VehicleDynamics.Input
{
	using Rewired;
	using TellaDor.Services;
	
	using System;

	
	[Serializable]
	public class TracksSingleJoystickComponentInput : VehicleComponentInput<ITracksAGX>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int forwardsTrackInputId = 290;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int sidewaysTrackInputId = 291;

		public override void Update()
		{
			if( !IsReady() )
				return;

			GetInputInSingleJostick();
		}

		void GetInputInSingleJostick()
		{
			var inputAxis = inputService.GetAxis(forwardsTrackInputId);
			var sidewaysAxis = inputService.GetAxis(sidewaysTrackInputId);
		 
			int inputForwards = Step(inputAxis, -0.5f, 0.5f);
			int inputSideways = Step(sidewaysAxis, -0.5f, 0.5f);
			int direction_left = 0;
			int direction_right = 0;

			// Forward with sideways steers by stopping one track: right gives left 1 and right 0,
			// and left gives the reverse.
			if (inputForwards > 0)		// Forwards
			{ 
				if (inputSideways > 0)      // Right
				{ 
					direction_left = 1;
					direction_right = 0;
				}
				else if (inputSideways < 0)// Left
				{ 
					direction_left = 0;
					direction_right = 1;
				}
				else   // Forwards
				{   
					direction_left = 1;
					direction_right = 1;
				}
			}
			else if (inputForwards < 0)//=-1 
			{   // Backwards
				// When reversing, the sides swap. For example, forward -0.9 and sideways 0.6 step
				// to -1 and 1, giving left 0 and right -1.
				if (inputSideways > 0)      // Right
				{ 
					direction_left = 0;
					direction_right = -1;
				}
				else if (inputSideways < 0)/*left*/
				{ 
					direction_left = -1;
					direction_right = 0;
				}
				else   // Backwards
				{   
					direction_left = -1;
					direction_right = -1;
				}
			}
			else
			{
				// A centred forward axis with sideways input counter-rotates the tracks, and both
				// axes centred leave both directions at 0.
				if (inputSideways > 0)      // Right
				{ 
					direction_left = 1;
					direction_right = -1;
				}
				else if (inputSideways < 0)/*left*/
				{ 
					direction_left = -1;
					direction_right = 1;
				}
			}

			// The raw, unstepped axes are stored too, so the component gets the stick magnitude as
			// well as the stepped directions.
			component.NormalizedForwardsInput = inputAxis;
			component.NormalizedSidewaysInput = sidewaysAxis;

			component.SetTracksDirectionAndClutch( direction_left, direction_right );
		}

		/// <summary>
		/// The comparisons are strict, so exactly ±0.5 steps to 0.
		/// </summary>
		int Step(float value, float minThreshold, float maxThreshold)
		{
			if (value > maxThreshold)
			{
				return 1;
			}
			else if (value < minThreshold)
			{
				return -1;
			}
			else
			{
				return 0;
			}
		}
	}
}
