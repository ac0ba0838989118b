namespace VehicleDynamics.Input
{
    /// <summary>
    /// The trainee's input to the transfer box of the vehicle (see ITransferBox): the range it asks for.
    /// </summary>
    public class TransferBoxInput
    {
        public enum InputType
        {
            Low,
            Neutral,
            High,
        }
    }
}
