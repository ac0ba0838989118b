/// <summary>
/// An empty abstract base that adds nothing to SMKMonoInstaller; installers can derive from it.
/// </summary>
public abstract class JALTALORMonoInstaller : SMKMonoInstaller
{
}
