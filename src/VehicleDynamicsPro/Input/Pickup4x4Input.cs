namespace VehicleDynamics.Input
{
	using System;
	using Rewired;

	[Serializable]
	public class Pickup4x4Input : VehicleComponentInput<ITransfer>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int transmission1Id = 264;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int transmission2Id = 265;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int chainsId = 266;

		public override void Update()
		{
			if( !IsReady() )
				return;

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
