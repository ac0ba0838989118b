/*
 * Scene lifecycle contract: initialize with success or failure-message callbacks, restart in two
 * steps, then dispose.
 */
using System;

namespace Tellador.DynamicObject.Services
{
    public interface ISceneObjectsManager
    {
        void InitializeScene(Action onSuccess, Action<string> onFail);
        void StartRestartScene();
        void EndRestartScene();
        void DisposeScene();
    }
}
