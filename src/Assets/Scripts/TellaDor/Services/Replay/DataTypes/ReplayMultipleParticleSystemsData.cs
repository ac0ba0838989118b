/*
 * List of particle-system records, serialized item by item through the generic list base.
 */
using System.Collections.Generic;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayMultipleParticleSystemsData : ReplayMultipleData<ReplayParticleSystemData>
    {
        public ReplayMultipleParticleSystemsData()
        {
        }

        public ReplayMultipleParticleSystemsData(int length) : base(length)
        {
        }

        public ReplayMultipleParticleSystemsData(List<ReplayParticleSystemData> data, bool copy) : base(data, copy)
        {
        }

        /// <summary>
        /// Hands out the live list, so a caller's changes alter what Write emits.
        /// </summary>
        public List<ReplayParticleSystemData> ReplayParticleSystemsData => Items;
    }
}
