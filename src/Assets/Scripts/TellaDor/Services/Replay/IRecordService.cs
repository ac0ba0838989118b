using System;

namespace TellaDor.Services
{
    /// <summary>Records the session: the index of the frame that it records, and the start of the recording.</summary>
    public interface IRecordService : ISceneService
    {
        int CurrentIndex { get; }
        event Action OnStartRecord;
    }
}
