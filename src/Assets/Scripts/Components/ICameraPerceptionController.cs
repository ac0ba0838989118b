namespace Perception
{
    /// <summary>What the trainee's view perceives of the scene; it starts when its logic camera wakes.</summary>
    public interface ICameraPerceptionController
    {
        bool Initialized { get; }
        void Init();
    }
}
