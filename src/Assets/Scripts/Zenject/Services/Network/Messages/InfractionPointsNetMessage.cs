/*
 * Network message carrying security and efficiency points.
 */
namespace TellaDor.Services.Network.Messages
{
    public class InfractionPointsNetMessage : BaseNetMessage
    {
        public int SecurityPoints;
        public int EfficiencyPoints;

        public InfractionPointsNetMessage()
        {
        }

        public InfractionPointsNetMessage(int securityPoints, int efficiencyPoints)
        {
            // Fills both fields through AddData, which later calls can use to overwrite them.
            AddData(securityPoints, efficiencyPoints);
        }

        public void AddData(int securityPoints, int efficiencyPoints)
        {
            SecurityPoints = securityPoints;
            EfficiencyPoints = efficiencyPoints;
        }
    }
}
