/*
 * Replays which sand mound a load handler shows by activating only the mound at the recorded
 * index.
 */
using System.IO;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayDumperLoadPlayer : ReplayBasePlayer<ReplayIntData>
    {
        LoadHandler loadHandler;

        public override void InitPlayer()
        {
            loadHandler = GetComponent<LoadHandler>();
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
        }

        public override void Play(int index)
        {
            ReplayIntData frame = RecordData.Get(index);
            for (int i = 0; i < loadHandler.sandMounds.Length; i++)
            {
                // An index outside the array, such as the -2 the recorder writes when no mound is
                // active, deactivates every mound.
                if (i == frame.Value)
                {
                    loadHandler.sandMounds[i].SetActive(true);
                }
                else
                {
                    loadHandler.sandMounds[i].SetActive(false);
                }
            }
        }
    }
}
