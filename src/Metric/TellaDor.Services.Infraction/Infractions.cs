using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// The root of the exercise's infraction detectors: its children hold one InfractionMonobehaviour each. The
    /// infraction service creates it and counts here the kinds of infraction that it enabled.
    /// </summary>
    public class Infractions : MonoBehaviour
    {
        private readonly List<InfractionId> enabledInfractions = new List<InfractionId>();

        public int InfractionsTypeCount { get; set; }

        public IEnumerable<InfractionId> EnabledInfractions => enabledInfractions;

        public void Initialize()
        {
            InfractionsTypeCount = 0;
            enabledInfractions.Clear();
        }

        public void AddInfractionEnabled(InfractionId id)
        {
            enabledInfractions.Add(id);
            Debug.Log("[Infractions] " + id + " enabled (" + InfractionsTypeCount + " kinds)");
        }
    }
}
