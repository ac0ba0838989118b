/*
 * Keeps the list of enabled infraction ids; Initialize empties the list and zeroes
 * InfractionsTypeCount.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Infraction
{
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
            // Duplicates are kept, and adding never changes InfractionsTypeCount, so the log shows
            // whatever value was last set.
            enabledInfractions.Add(id);
            Debug.Log("[Infractions] " + id + " enabled (" + InfractionsTypeCount + " kinds)");
        }
    }
}
