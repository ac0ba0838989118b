/*
 * Plain data for a CPF screen: a student flag, an FSM event name and a string container.
 */
namespace TellaDor.HUD.DataObject
{
    public class CPFScreenData
    {
        public bool IsStudent;

        public string CpfReadFsmEventName;

        public string CpfStringContainer;
    }
}
