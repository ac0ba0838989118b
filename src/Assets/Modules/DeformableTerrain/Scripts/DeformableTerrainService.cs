/*
 * Event data naming which tile of which terrain zone was modified; both values are fixed once the
 * constructor runs.
 */
using System;

namespace TellaDor.Services.DeformableTerrains
{
    public static class DeformableTerrainService
    {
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
