/*
 * Replays the vertical pivot positions of several wheel pivot descriptors under this object.
 * InitPlayer collects the descriptors and builds one creator for each, set up for replay mode.
 * LoadData reads the value count, then reads records until it reaches a -1 marker. Play applies
 * the stored values once, on its first call.
 */
using System.IO;
using TellaDor.Services.Replay.DataTypes;
using TellaDor.SimulatorModes;
using TellaDor.SimulatorModes.Replay;

namespace TellaDor.Services.Replay
{
	public class ReplayMultipleWheelsPivotPlayer : ReplayBasePlayer<ReplayMultipleIntData>
	{
		private WheelsPivotDescriptor[] _descriptors;
		private WheelPivotCreator[] _creators;
		private int _length;
		private bool _firstFrame = true;


		public override void InitPlayer()
		{
			_descriptors = GetComponentsInChildren<WheelsPivotDescriptor>();
			_creators = DescriptorCreators<WheelsPivotDescriptor, WheelPivotCreator>.CreateWithChildrens(gameObject);
			foreach (WheelPivotCreator creator in _creators)
			{
				creator.InitializeCreator(Mode.Replay);
			}
		}

		public override void Play(int index)
		{
			// Only the first Play call applies data, and every later call does nothing. This
			// matches the recorder, which writes only its first frame.
			if (_firstFrame)
			{
				ReplayMultipleIntData data = RecordData.Get(index);
				for (int i = 0; i < _descriptors.Length; i++)
				{
					foreach (var obj in _descriptors[i].TransformPivots)
					{
						// Each pivot of descriptor i takes the value Status[i], which the recorder
						// read from that descriptor's first pivot.
						obj.ObjectPositionY = data.Status[i];
					}
					_creators[i].SetSettings();
				}
				_firstFrame = false;
			}
		}

		public override void LoadDefaultData(BinaryReader reader)
		{
			_length = reader.ReadInt16();
		}

		public override void LoadData(BinaryReader reader, int lastIndex)
		{
			LoadDefaultData(reader);
			// Each record is an int index followed by its payload. A -1 index ends the list, and
			// FinishTimeline then receives lastIndex.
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
