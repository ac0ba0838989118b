/*
 * Contract for a camera perception controller: an Init call and an Initialized flag.
 */
namespace Perception
{
    public interface ICameraPerceptionController
    {
        bool Initialized { get; }
        void Init();
    }
}
