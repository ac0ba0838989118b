/*
 * Network message carrying a list of circuit lines; it holds the given list itself.
 */
using System.Collections.Generic;

namespace TellaDor.Services.Network.Messages
{
    public class CircuitLineNetMessage : BaseNetMessage
    {
        public List<CircuitLineData> lines;

        public CircuitLineNetMessage(List<CircuitLineData> lines)
        {
            this.lines = lines;
        }
    }
}
