/*
 * Contract for replay players: LoadData reads one recorder's stream up to lastIndex, then Play and
 * Describe work per frame index.
 */
using System.IO;

namespace TellaDor.Services.Replay
{
    public interface IReplayPlayer
    {
        int RecordedFrames { get; }
        void InitPlayer();
        void LoadData(BinaryReader reader, int lastIndex);
        void FinishInitialization();
        void Play(int index);
        void Pause();
        void Unpause();

        string Describe(int index);
    }
}
