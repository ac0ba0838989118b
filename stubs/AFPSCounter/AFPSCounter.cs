// Stand-in for Advanced FPS Counter (CodeStage.AdvancedFPSCounter): the counter's component and its operation modes.
// Nothing is drawn: while it is not Disabled the counter counts the frames of each second it runs.
using UnityEngine;

namespace CodeStage.AdvancedFPSCounter
{
    public enum OperationMode
    {
        Disabled,
        Background,
        Normal
    }

    public class AFPSCounter : MonoBehaviour
    {
        public OperationMode OperationMode { get; set; } = OperationMode.Normal;

        public int LastFps { get; private set; }

        int frames;
        float elapsed;

        void Update()
        {
            if (OperationMode == OperationMode.Disabled) { frames = 0; elapsed = 0f; return; }
            frames++;
            elapsed += Time.deltaTime;
            if (elapsed < 1f) return;
            LastFps = Mathf.RoundToInt(frames / elapsed);
            frames = 0;
            elapsed = 0f;
        }
    }
}
