/*
 * Names the transfer box lever's three positions: low, neutral and high.
 */
namespace VehicleDynamics.Input
{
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
