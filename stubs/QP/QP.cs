// Stand-in for the QP debug-window library: the base of the in-game windows (QP.UI) and the performance debugger's
// manager (QP.PerformanceDebugger.Windows). The stand-in engine draws no IMGUI window; a window gives its size and
// contents to its base.
using UnityEngine;

namespace QP.UI
{
    public abstract class BaseWindow : MonoBehaviour
    {
        protected abstract Vector2 WindowSize();

        protected abstract void PrintWindow();
    }
}

namespace QP.PerformanceDebugger.Windows
{
    public class PerformanceDebuggerManager : MonoBehaviour
    {
    }
}
