/// <summary>The steering wheel of a Vehicle Physics Pro vehicle: the cockpit's wheel position, through the wheel device or the vehicle's input channel.</summary>
public interface ISteeringWheelComponent
{
    void Init(float deadZone, float bias, bool scale);
    void SetInput(float steerWheel);
}
