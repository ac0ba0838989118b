using UnityEngine;
using Zenject;

namespace TellaDor
{
    // Injects the actions of the FSMs on this game object: PlayMaker creates them, so the container doesn't see them
    public class FsmInjector : MonoBehaviour
    {
        [Inject]
        private DiContainer _container;

        public void InjectFsmActions()
        {
            foreach (PlayMakerFSM fsm in GetComponents<PlayMakerFSM>())
            {
                foreach (var state in fsm.FsmStates)
                {
                    foreach (var action in state.Actions)
                    {
                        _container.Inject(action);
                    }
                }
            }
        }
    }
}
