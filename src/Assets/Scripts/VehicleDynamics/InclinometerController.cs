namespace VehicleDynamics
{
    /// <summary>
    /// The inclinometer of a Vehicle Physics Pro machine (backhoe loader, bulldozer): the machine component that reads
    /// the roll and pitch of the vehicle's body, kept under the vehicle where the machine's dynamics look for it.
    /// </summary>
    public class InclinometerController : InclinometerComponent
    {
    }
}
