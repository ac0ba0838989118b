/*
 * Turns Rewired controller maps on or off for all players, and reports whether a player with a
 * given name is playing.
 */
using System.Linq;
using Rewired;

namespace TellaDor.Services
{
    public class InputMapService : IInputMapService
    {
        public bool IsPlayerEnabled(string playerName)
        {
            // FirstOrDefault takes the first player with that name; an unknown name gives null,
            // and so false.
            Player player = ReInput.players.Players.FirstOrDefault(p => p.name == playerName);
            return player != null && player.isPlaying;
        }

        public void SetMapEnabled(string mapCategory, bool enabled)
        {
            foreach (Player player in ReInput.players.Players)
            {
                player.controllers.maps.SetMapsEnabled(enabled, mapCategory);
            }
        }

        public void SetLayoutEnabled(string layoutName)
        {
            foreach (Player player in ReInput.players.Players)
            {
                foreach (ControllerMap map in player.controllers.maps.GetAllMaps(ControllerType.Keyboard))
                {
                    // Every keyboard map of each player is set, so only the maps whose layout
                    // matches stay enabled and all the others are turned off.
                    map.enabled = map.layoutName == layoutName;
                }
            }
        }
    }
}
