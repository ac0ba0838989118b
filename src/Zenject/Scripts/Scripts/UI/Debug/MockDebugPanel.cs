/*
 * Base for debug panels: the public Init stores the owning controller first, then calls the
 * virtual Init so subclasses can set up with it already available.
 */
using UnityEngine;

namespace Mock
{
    public class MockDebugPanel : MonoBehaviour
    {
        protected MockDebugPanelController debugPanelController;

        public void Init(MockDebugPanelController debugPanelController)
        {
            this.debugPanelController = debugPanelController;

            Init();
        }

        protected virtual void Init()
        {
        }
    }
}
