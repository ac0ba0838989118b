/// <summary>
/// Adds a normalized throttle reading; XEThrottle is looked up on this object until found, and the
/// reading is 0 while it is missing.
/// </summary>
public class BackhoeLoaderDriveTrain : WheelLoaderDriveTrain
{
    private XEThrottle _throttle;

    public float NormalizedThrotle
    {
        get
        {
            if (_throttle == null)
                _throttle = GetComponent<XEThrottle>();
            return _throttle != null ? _throttle.NormalizedThrottle : 0f;
        }
    }
}
