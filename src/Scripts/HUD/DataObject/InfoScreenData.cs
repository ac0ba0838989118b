namespace TellaDor.HUD.DataObject
{
    /// <summary>The data of a login screen: whether it identifies the student or the instructor.</summary>
    public class InfoScreenData
    {
        public bool IsStudent;
    }
}
