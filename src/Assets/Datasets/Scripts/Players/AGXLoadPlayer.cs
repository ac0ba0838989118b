/*
 * Replays a recorded normalised load value by showing one of several sand mound objects through
 * the attached load handler. Play maps the frame's float to a mound index by thresholds, and no
 * default data is read.
 */
using System.IO;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
	public class ReplayAGXLoadPlayer : ReplayBasePlayer<ReplayFloatData>
	{
		private LoadHandler loadHandler;

		public override void InitPlayer()
		{
			loadHandler = GetComponent<LoadHandler>();
		}

		public override void LoadDefaultData(BinaryReader reader)
		{
			
		}

		public override void Play(int index)
		{
			ReplayFloatData data = RecordData.Get(index);

			for (int i = 0; i < loadHandler.sandMounds.Length; i++)
			{	
				// Thresholds pick a mound: below 0.02 hides all mounds, each band up to 1.05
				// selects mounds 0 to 5, and anything larger selects 6. For example, 0.3 is not
				// below 0.25 but is below 0.45, so it selects mound 2.
				if (data.Value < 0.02)
					loadHandler.HideSandMound();
				else if (data.Value < 0.1)
					loadHandler.SetSandMound(0);
				else if (data.Value < 0.25)
					loadHandler.SetSandMound(1);
				else if (data.Value < 0.45)
					loadHandler.SetSandMound(2);
				else if (data.Value < 0.65)
					loadHandler.SetSandMound(3);
				else if (data.Value < 0.85)
					loadHandler.SetSandMound(4);
				else if (data.Value < 1.05)
					loadHandler.SetSandMound(5);
				else
					loadHandler.SetSandMound(6);
			}
		}

		/// <summary>
		/// Deactivates every mound and then activates the one at value, leaving exactly one
		/// visible; value must be a valid index into sandMounds.
		/// </summary>
		private void SetSandMound(int value)
		{
			for (int i = 0; i < loadHandler.sandMounds.Length; i++)
				loadHandler.sandMounds[i].SetActive(false);

			loadHandler.sandMounds[value].SetActive(true);
		}

		private void HideSandMound()
		{
			for (int i = 0; i < loadHandler.sandMounds.Length; i++)
				loadHandler.sandMounds[i].SetActive(false);
		}
	}
}
