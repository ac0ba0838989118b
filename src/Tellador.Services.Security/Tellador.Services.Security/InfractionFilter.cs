/*
 * Unity asset holding the list of infraction ids marked as applicable.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using System.Collections.Generic;

namespace TellaDor.Services.Infraction
{
    public class InfractionFilter : ScriptableObject
    {
        public List<InfractionId> ApplicableInfractions;
    }
}
