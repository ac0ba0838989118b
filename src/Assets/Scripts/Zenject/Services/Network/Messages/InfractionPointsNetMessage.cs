/*
 * Network message carrying security and efficiency points. The parameterless constructor leaves
 * both at zero until AddData; the other constructor sets both at once.
 */
namespace TellaDor.Services.Network.Messages
{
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
