/*
 * Maps three pickup buttons onto the transfer case and the chains each frame, once the module is
 * ready. A held second transmission button selects FourL, otherwise a held first selects FourH,
 * otherwise TwoH; a fresh press of the chains button calls SetChains.
 */
namespace VehicleDynamics.Input
{
	using System;
	using Rewired;

	[Serializable]
	public class Pickup4x4Input : VehicleComponentInput<ITransfer>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int transmission1Id = RewiredActions.Pickup_Transmission1;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int transmission2Id = RewiredActions.Pickup_Transmission2;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int chainsId = RewiredActions.Pickup_Chains;

		public override void Update()
		{
			if( !IsReady() )
				return;

			// The second button wins when both are held. The transfer is set only when it differs
			// from the current position, so an unchanged selection makes no call.
			TransferState transfer = inputService.GetButton( transmission2Id ) ? TransferState.FourL
				: inputService.GetButton( transmission1Id ) ? TransferState.FourH
				: TransferState.TwoH;
			if( component.TransferPosition != transfer )
				component.SetTransferInput( transfer );

			if( inputService.GetButtonDown( chainsId ) )
				component.SetChains();
		}
	}
}
