/*
 * Records, once on the first frame, the instance id from the RegistrableIdentity on this piece's
 * parent. The player then reparents the piece to the replay object with that id. The recorder is
 * added for objects that carry a PieceDescriptor.
 */
using TellaDor.Services.Registry;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
	public class ReplayPassengerPiecesRecorder : ReplayBaseRecorder
	{
		public override RecorderID ID => RecorderID.PASSENGER_PIECES;

		protected override void Init()
		{
            
		}

		protected override void WriteDefaultData()
		{
			
		}

		protected override void DoRecord()
		{
			// This step needs a parent that carries a RegistrableIdentity.
			ReplayIntData value =
				new ReplayIntData(transform.parent.GetComponent<RegistrableIdentity>().InstanceID);
			value.Write(Writer);
		}

		protected override bool HasToRecord()
		{
			return FirstFrame;
		}

		public override bool ShouldAddRecorder()
		{
			return ObjectUtil.IsNotNull(GetComponent<PieceDescriptor>());
		}
      
		public override void DefaultConfiguration()
		{
			base.DefaultConfiguration();
			Rate = 1;
		}
	}
}
