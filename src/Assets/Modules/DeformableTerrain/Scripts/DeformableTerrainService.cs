using System;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>What the deformable terrains' services tell about the terrain.</summary>
    public static class DeformableTerrainService
    {
        /// <summary>A tile of a deformable terrain's zone changed its heights.</summary>
        public class TileModifiedEventArgs : EventArgs
        {
            public int ZoneId { get; }
            public int TileIndex { get; }

            public TileModifiedEventArgs(int zoneId, int tileIndex)
            {
                ZoneId = zoneId;
                TileIndex = tileIndex;
            }
        }
    }
}
