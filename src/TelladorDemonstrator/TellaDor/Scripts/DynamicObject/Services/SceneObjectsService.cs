using Tellador.DynamicObject.AGX;
using TellaDor.ZMS;
using Zenject;

namespace Tellador.DynamicObject.Services
{
    /// <summary>The dynamic objects of the scene: a pallet that has been unloaded is published on the event hub, where
    /// the cargo modules (ICargoModule) that count the moved cargo hear it.</summary>
    public class SceneObjectsService : ISceneObjectsService
    {
        private IEventHUB _eventHub;

        [Inject]
        private void Construct(IEventHUB eventHub)
        {
            _eventHub = eventHub;
        }

        public void NotifyUnloadedPallet(PalletSet pallet)
        {
            _eventHub.Publish(pallet);
        }
    }
}
