/// <summary>The base of the JALTALOR installers: an SMKMonoInstaller, with its Configuration and SimMode.</summary>
public abstract class JALTALORMonoInstaller : SMKMonoInstaller
{
}
