/*
 * Each frame it first applies the stick-block button and then turns the stick axes into -1, 0 or 1
 * commands for each track. Single mode mixes a forward axis and a sideways axis, each stepped at
 * ±0.5, into a pair of track directions. Double mode reads one axis per track and steps each at
 * ±0.1. Double is the serialized default.
 */
namespace VehicleDynamics.Input
{
	using Rewired;
	using TellaDor.Services;
	using System;
	using UnityEngine;

	[Serializable]
	public class TracksInput : VehicleComponentInput<ITracks>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int leftTrackInputId = 255;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int rightTrackInputId = 256;

		public enum JostickMode
		{
			Single,
			Double
		}

		[SerializeField]
		JostickMode jostickMode = JostickMode.Double;

		[ActionIdProperty( typeof( RewiredActions ) )]
		public int forwardsTrackInputId = 290;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int sidewaysTrackInputId = 291;

		[ActionIdProperty( typeof( RewiredActions ) )]
		public int BlockSticksInputId = 501; 
	
		public override void Update()
		{
			var blockSticksInput = inputService.GetButton( BlockSticksInputId );
		  
			// The block state is sent with this module as the source, and the track commands are
			// still sent afterwards in the same frame.
			component.SetBlocked(this, blockSticksInput);

		   if (jostickMode ==  JostickMode.Single )
		   {
			   GetInputInSingleJostick();
		   }
		   else
		   {
			   GetInputInDoubleJostick();
		   }
		}

		void GetInputInSingleJostick()
		{
			var inputAxis = inputService.GetAxis(forwardsTrackInputId);
			var sidewaysAxis = inputService.GetAxis(sidewaysTrackInputId);
		 
			// For example, forward 0.8 and sideways -0.7 step to 1 and -1. That gives left 0 and
			// right 1, so only the right track drives.
			int inputForwards = step(inputAxis, -0.5f, 0.5f);
			int inputSideways = step(sidewaysAxis, -0.5f, 0.5f);
			int left = 0;
			int right = 0;
			if (inputForwards > 0)		// Forwards
			{ 
				if (inputSideways > 0)      // Right
				{ 
					left = 1;
					right = 0;
				}
				else if (inputSideways < 0)// Left
				{ 
					left = 0;
					right = 1;
				}
				else   // Forwards
				{   
					left = 1;
					right = 1;
				}
			}
			else if (inputForwards < 0)//=-1 
			{   // Backwards
				if (inputSideways > 0)      // Right
				{ 
					left = 0;
					right = -1;
				}
				else if (inputSideways < 0)/*left*/
				{ 
					left = -1;
					right = 0;
				}
				else   // Backwards
				{   
					left = -1;
					right = -1;
				}
			}
			else
			{
				// With the forward axis centred, a sideways input counter-rotates the tracks to
				// turn on the spot. With both axes centred, both tracks stay at 0.
				if (inputSideways > 0)      // Right
				{ 
					left = 1;
					right = -1;
				}
				else if (inputSideways < 0)/*left*/
				{ 
					left = -1;
					right = 1;
				}
			}
			 
			component.SetLeftTrackInput(left);
			component.SetRightTrackInput(right);
		}

		void GetInputInDoubleJostick()
		{
			var leftTrack = inputService.GetAxis(leftTrackInputId);
			var rightTrack = inputService.GetAxis(rightTrackInputId);
	  
			// The smaller deadband means an axis value of 0.05 gives 0, while 0.2 gives 1 and -0.2
			// gives -1.
			int inputLeft = step(leftTrack, -0.1f, 0.1f);
			int inputRight = step(rightTrack, -0.1f, 0.1f);
			 
	  
			component.SetLeftTrackInput(inputLeft);
			component.SetRightTrackInput(inputRight);
		} 

		int step(float value, float minThreshold, float maxThreshold)
		{
			// The comparisons are strict, so a value exactly at a threshold, such as 0.5 in single
			// mode, steps to 0.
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
