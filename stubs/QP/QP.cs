// Stand-in for the QP debug-window library: the base of the in-game windows (QP.UI) and the performance debugger's
// manager (QP.PerformanceDebugger.Windows). The stand-in engine draws no IMGUI window; a window gives its size and
// contents to its base.
using UnityEngine;

namespace QP.UI
{
    /// <summary>An in-game window whose size and contents the deriving window gives.</summary>
    public abstract class BaseWindow : MonoBehaviour
    {
        protected abstract Vector2 WindowSize();

        protected abstract void PrintWindow();
    }
}

namespace QP.PerformanceDebugger.Windows
{
    /// <summary>The performance debugger; its window is open while the behaviour is active and enabled.</summary>
    public class PerformanceDebuggerManager : MonoBehaviour
    {
    }
}
