using System.Linq;
using Rewired;

namespace TellaDor.Services
{
    /// <summary>
    /// The input's players, maps and layouts over Rewired: whether a player of that name takes part, the maps of a
    /// category turned on or off for every player (the instructor's while the minimap is shown), and the keyboard's
    /// maps of a layout the ones on.
    /// </summary>
    public class InputMapService : IInputMapService
    {
        public bool IsPlayerEnabled(string playerName)
        {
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
                    map.enabled = map.layoutName == layoutName;
                }
            }
        }
    }
}
