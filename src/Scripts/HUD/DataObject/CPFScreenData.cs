namespace TellaDor.HUD.DataObject
{
    /// <summary>The data of the CPF screen: whom it identifies, the FSM event sent once the CPF is read, and the login FSM's string variable that takes it.</summary>
    public class CPFScreenData
    {
        public bool IsStudent;

        public string CpfReadFsmEventName;

        public string CpfStringContainer;
    }
}
