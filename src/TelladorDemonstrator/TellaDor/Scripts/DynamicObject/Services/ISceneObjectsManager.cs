using System;

namespace Tellador.DynamicObject.Services
{
    /// <summary>The objects of a scene that an exercise puts back when it restarts: set up, put back, and let go with the scene.</summary>
    public interface ISceneObjectsManager
    {
        void InitializeScene(Action onSuccess, Action<string> onFail);
        void StartRestartScene();
        void EndRestartScene();
        void DisposeScene();
    }
}
