namespace TellaDor.Services.Network.Messages
{
    /// <summary>The security and efficiency points of the trainee: what remains of them, or their maximum.</summary>
    public class InfractionPointsNetMessage : BaseNetMessage
    {
        public int SecurityPoints { get; private set; }
        public int EfficiencyPoints { get; private set; }

        public InfractionPointsNetMessage()
        {
        }

        public InfractionPointsNetMessage(int securityPoints, int efficiencyPoints)
        {
            AddData(securityPoints, efficiencyPoints);
        }

        public void AddData(int securityPoints, int efficiencyPoints)
        {
            SecurityPoints = securityPoints;
            EfficiencyPoints = efficiencyPoints;
        }
    }
}
