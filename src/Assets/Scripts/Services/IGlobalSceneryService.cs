/*
 * Global service that loads sceneries additively, tells where scenes load from, and reports each
 * loaded scenery by name.
 */
using System;

namespace TellaDor.Services
{
    public interface IGlobalSceneryService : IGlobalService
    {
        LoadFromSource LoadSceneFrom { get; }

        event Action<string> OnSceneryLoaded;

        void LoadSceneAdditive(string scenery);
    }
}
