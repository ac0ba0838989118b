/*
 * Scene service exposing the current recording index and an OnStartRecord event.
 */
using System;

namespace TellaDor.Services
{
    public interface IRecordService : ISceneService
    {
        int CurrentIndex { get; }
        event Action OnStartRecord;
    }
}
