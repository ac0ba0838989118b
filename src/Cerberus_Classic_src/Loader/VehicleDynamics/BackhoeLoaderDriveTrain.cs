/// <summary>
/// AGX DriveTrain Logic for Backhoe Loader Machine: the wheel loader's four-wheel drive through the XE gearbox, whose
/// throttle it follows; the throttle is read back as the drive train's.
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
