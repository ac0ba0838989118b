using System.IO;

namespace TellaDor.Services.Replay
{
    /// <summary>A component that plays back what a recorder of its game object recorded.</summary>
    public interface IReplayPlayer
    {
        /// <summary>The frames that its recorder wrote.</summary>
        int RecordedFrames { get; }
        void InitPlayer();
        void LoadData(BinaryReader reader, int lastIndex);
        void FinishInitialization();
        void Play(int index);
        void Pause();
        void Unpause();

        /// <summary>What the player restores at the frame, for the log.</summary>
        string Describe(int index);
    }
}
