/*
 * Replays a recorded on/off flag by activating or deactivating this game object on each frame; no
 * setup or default data is needed.
 */
using System.IO;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    public class ReplayActiveStatusPlayer : ReplayBasePlayer<ReplayBoolData>
    {
        public override void InitPlayer()
        {
            return;
        }

        public override void LoadDefaultData(BinaryReader reader)
        {

        }

        public override void Play(int index)
        {
            ReplayBoolData data = RecordData.Get(index);
            
            // In Unity, deactivating this object also hides its children.
            gameObject.SetActive(data.Status);
        }
    }
}
