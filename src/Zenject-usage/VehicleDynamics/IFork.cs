using UnityEngine;
using System;

namespace VehicleDynamics
{
	/// <summary>
	/// Fork tool contract. Lift, tilt, side shift and forward shift are each driven by a float
	/// setter and read back as a value plus an "is moving" flag. The Transform getters expose the
	/// visual and the fork hierarchy. Tine bounds live in the ForkPalletController that
	/// GetPalletController returns. OnOutOfFrustum fires when the fork's visuals are not visible.
	/// </summary>
	public interface IFork 
	{			
		/// <summary>
		/// The fork's max tilt is designed for palets of max 90 cms. That's why
		/// the fork's lift is always measured in this way. Could be replaced by
		/// another constant.
		/// </summary>
		float LiftInCm { get; }

		/// <summary>
		/// Height in meters. Range: 0 [minimum] - TuningData.config.Fork.vert_max [m].
		/// </summary>
		float Lift { get; }

		/// <summary>
		/// Tilt. If you want, you can check it on the base: JCB...  Range: 
		/// 0 [minimum] - TuningData.config.Fork.tilt_max.
		/// </summary>
		float Tilt { get; }

		/// <summary>
		/// Shift between the sides. Range: 0 [minimum] -  
		/// TuningData.config.Fork.s_tine_max.
		/// </summary>
		float SideShift { get; }

		/// <summary>
		/// Shift between the tips. Range: 0 [minimum] - TuningData.config.Fork.s_mov_max.
		/// </summary>
		float ForwardShift { get; }

		/// <summary>
		/// Lift lever is between maxima, up or down?
		/// </summary>
		bool IsLifting { get; }

		/// <summary>
		/// Tilt lever is between maxima, up or down?
		/// </summary>
		bool IsTitling { get; }

		/// <summary>
		/// Side shifter lever is between maxima, right or left?
		/// </summary>
		bool IsSideShifting { get; }

		/// <summary>
		/// Forward lever is between maxima, advance or back?
		/// </summary>
		bool IsForwardShifting { get; }

		/// <summary>
		/// Returns true if tines are enabled.
		/// </summary>
		bool TinesLights { get; }

		/// <summary>
		/// Are you moving? The player can set the fork's movement. The other option 
		/// is the pallet movement.
		/// </summary>
		bool IsMoving ();

		/// <summary>
		/// Which movement is switched on? None, fork or pallet.
		/// </summary>
		/// <returns>The movement.</returns>
		Movement GetMovement ();

		/// <summary>
		/// This value is multiplied to the JCBInputs' liftlever value. From -1 to 1.
		/// </summary>
		/// <param name="liftInput">Lift input.</param>
		void SetLiftInput(float liftInput);

		/// <summary>
		/// <see cref="SetLiftInput"/> 
		/// </summary>
		/// <param name="tiltInput">Tilt input.</param>
		void SetTiltInput(float tiltInput);

		/// <summary>
		/// <see cref="SetLiftInput"/>
		/// </summary>
		/// <param name="sideShifterInput">'s' - axis input.</param>
		void SetSideShifter(float sideShifterInput);

		/// <summary>
		/// <see cref="SetLiftInput"/> 
		/// </summary>
		/// <param name="forwardShifterInput">'y' - axis input.</param>
		void SetForwardShifter(float forwardShifterInput);

		/// <summary>
		/// Makes the tines an active point.
		/// </summary>
		/// <param name="tinesPointsInput">True or false.</param>
		void SetTinesPoint(bool tinesPointsInput);
		
		/// <summary>
		/// Called when fork's visuals are not visible.
		/// </summary>
		event Action OnOutOfFrustum;

		/// <summary>
		/// No explanation needed
		/// </summary>
		/// <returns>The visual.</returns>
		UnityEngine.Transform GetVisual();
		
		/// <summary>
		/// What does it mean?
		/// The fork is the visual prefab that contains the dynamic tool. The visual interacts with the 
		/// dynamic part giving solidity to it. There are three main groups of GameObjects, containing the:
		/// - part that tilts
		/// - part that moves vertically the tilt part 
		/// - part that shifts all lateraly
		/// </summary>
		/// <returns>The fork.</returns>
		Transform GetFork();

		
		/// <summary>
		/// If you want to control the tines bounds, get the ForkPalletController.
		/// </summary>
		ForkPalletController GetPalletController();

		/// <summary>
		/// Safely sets the model under the character's hand. The model is big; this will help
		/// to place it on character's palm. 
		/// </summary>
		/// <param name="pos">The local position of the child transform.</param>
		/// <param name="rot">The local rotation of the child transform.</param>
		/// <param name="t">The transform that will contain the model</param>
		void SetModelTransform (Vector3 pos, Quaternion rot, Transform t);  
	}   
}
