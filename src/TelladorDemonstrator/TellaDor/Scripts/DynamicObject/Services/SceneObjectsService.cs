/*
 * Forwards each unloaded-pallet notice by publishing the PalletSet itself on the event hub, which
 * Zenject supplies through the Construct method.
 */
using Tellador.DynamicObject.AGX;
using TellaDor.ZMS;
using Zenject;

namespace Tellador.DynamicObject.Services
{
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
