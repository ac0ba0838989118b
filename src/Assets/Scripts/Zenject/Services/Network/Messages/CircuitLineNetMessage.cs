using System.Collections.Generic;

namespace TellaDor.Services.Network.Messages
{
    /// <summary>The exercise's circuit lines, which the simulator sends to the instructor who asks for them.</summary>
    public class CircuitLineNetMessage : BaseNetMessage
    {
        public List<CircuitLineData> lines;

        public CircuitLineNetMessage(List<CircuitLineData> lines)
        {
            this.lines = lines;
        }
    }
}
