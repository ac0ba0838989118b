/*
 * Builds an offset texture creator for the first offset texture descriptor under this object and
 * initializes it in replay mode. Play and LoadDefaultData do nothing, so no recorded values are
 * applied.
 */
using System.IO;
using TellaDor.Graphics;
using TellaDor.Services.Replay.DataTypes;
using TellaDor.SimulatorModes;

namespace TellaDor.Services.Replay
{
	public class ReplayOffsetTexturePlayer : ReplayBasePlayer<ReplayMultipleFloatData>
	{
		public override void InitPlayer()
		{
			DescriptorCreators<OffsetTextureDescriptor, OffsetTextureCreator>.Create(GetComponentInChildren<OffsetTextureDescriptor>().gameObject).InitializeCreator(Mode.Replay);
		}

		public override void Play(int index)
		{
			
		}

		public override void LoadDefaultData(BinaryReader reader)
		{
			
		}
	}
}
