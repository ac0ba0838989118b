/*
 * A component that reports whether the mixer is running and switches it on or off.
 */
namespace VehicleDynamics
{
    public interface IMixer : IComponent
    {
        bool MixerOn { get; }
        void SetMixerOn(bool state);
    }
}
