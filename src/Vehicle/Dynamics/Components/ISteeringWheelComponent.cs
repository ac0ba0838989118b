/// <summary>
/// Steering component configured through Init, then fed steering input through SetInput.
/// </summary>
public interface ISteeringWheelComponent
{
    void Init(float deadZone, float bias, bool scale);
    void SetInput(float steerWheel);
}
