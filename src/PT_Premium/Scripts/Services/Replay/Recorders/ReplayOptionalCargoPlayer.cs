/*
 * Replays the pivot Y positions of optional cargo pieces. These are the vehicle texture
 * descriptors under this object that carry no cargo descriptor. InitPlayer applies the same filter
 * as ReplayOptionalCargoRecorder.Init, so recorded value i is meant for list entry i. On the first
 * Play call, each plate or wheel pivot entry gets its own creator. The creator sets every pivot's
 * Y from the stored value and then applies its settings.
 */
using System.Collections.Generic;
using System.IO;
using TellaDor.Services.Replay.DataTypes;
using TellaDor.SimulatorModes;
using TellaDor.SimulatorModes.Replay;

namespace TellaDor.Services.Replay
{
	public class ReplayOptionalCargoPlayer : ReplayBasePlayer<ReplayMultipleIntData>
	{
		private List<VehicleTextureDescriptor> _descriptors;
		private PlateCreator _plateCreator;
		private WheelPivotCreator _wheelPivotCreator;
		private bool firstFrame = true;
		private int _length;
		
		public override void InitPlayer()
		{
			_descriptors = new List<VehicleTextureDescriptor>();
			// Passing true also collects descriptors on inactive children.
			_descriptors.AddRange(GetComponentsInChildren<VehicleTextureDescriptor>(true));
			for (int i = 0; i < _descriptors.Count; i++)
			{
				if (ObjectUtil.IsNotNull(_descriptors[i].GetComponent<CargoDescriptor>()))
				{
					// Removing an entry shifts later entries left, so i steps back to check the
					// entry that moved into slot i.
					_descriptors.Remove(_descriptors[i]);
					i--;
				}
			}
		}

		public override void Play(int index)
		{
			if (firstFrame)
			{
				ReplayMultipleIntData data = RecordData.Get(index);
				for (int i = 0; i < _descriptors.Count; i++)
				{
					// Entries that are neither a plate nor a wheel pivot are skipped, but they
					// still use up their index in the recorded array.
					if (_descriptors[i] is PlateDescriptor)
					{
						_plateCreator = DescriptorCreators<PlateDescriptor, PlateCreator>.Create(_descriptors[i].gameObject);
						_plateCreator.InitializeCreator(Mode.Replay);
						foreach (var obj in _plateCreator.Descriptor.TransformPivots)
						{
							// The recorder stored 100 * i + Y, and subtracting 100 * i recovers Y.
							// For example, index 2 with a stored 215 gives 15.
							obj.ObjectPositionY = data.Status[i] - 100 * i;
						}
						_plateCreator.SetSettings();
					}
					else if (_descriptors[i] is WheelsPivotDescriptor)
					{
						_wheelPivotCreator = DescriptorCreators<WheelsPivotDescriptor, WheelPivotCreator>.Create(_descriptors[i].gameObject);
						_wheelPivotCreator.InitializeCreator(Mode.Replay);
						foreach (var obj in _wheelPivotCreator.Descriptor.TransformPivots)
						{
							obj.ObjectPositionY = data.Status[i] - 100 * i;
						}
						_wheelPivotCreator.SetSettings();
					}
				}
				firstFrame = false;
			}
		}

		public override void LoadDefaultData(BinaryReader reader)
		{
			// The count is read only so LoadData can size each record.
			_length = reader.ReadInt16();
		}

		public override void LoadData(BinaryReader reader, int lastIndex)
		{
			LoadDefaultData(reader);
			for (int index = reader.ReadInt32(); index != -1; index = reader.ReadInt32())
			{
				var data = new ReplayMultipleIntData(_length);
				data.Read(reader);
				RecordData.Add(index, data);
			}
			RecordData.FinishTimeline(lastIndex);
		}
	}
}
