/*
 * Replays a timed script of inputs: each line gives a time in seconds, an action name and a value.
 * Apply is meant to be called repeatedly while the game runs, and it sends every line whose time
 * has come to the first handler that accepts it: the cockpit, a key, a joystick axis, a screen
 * widget, or a Rewired action of player 0.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Rewired;
using UnityEngine;

namespace Host
{
    public class InputFile
    {
        readonly Queue<(float time, string action, float value)> lines;

        public InputFile(IEnumerable<string> text)
        {
            // Blank lines and lines starting with # are dropped, and the rest are split on
            // whitespace, so "2.5 Vehicle_Throttle 0.8" gives (2.5, Vehicle_Throttle, 0.8).
            // OrderBy is stable, so lines with the same time keep their file order. A line with
            // fewer than three fields, or a number that does not parse, throws here.
            lines = new Queue<(float, string, float)>(text
                .Select(l => l.Trim())
                .Where(l => l.Length > 0 && !l.StartsWith("#"))
                .Select(l => l.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries))
                .Select(p => (float.Parse(p[0], CultureInfo.InvariantCulture), p[1], float.Parse(p[2], CultureInfo.InvariantCulture)))
                .OrderBy(l => l.Item1));
        }

        public static InputFile Read(string path) => new InputFile(File.ReadAllLines(path));

        public void Apply()
        {
            // Only the front of the queue is checked, which the sort makes enough, and every line
            // that is due goes out in one call.
            while (lines.Count > 0 && lines.Peek().time <= Time.time)
            {
                var (time, action, value) = lines.Dequeue();
                if (Cockpit.Apply(action, value)) continue;
                if (ReInput.mapping.GetActionId(action) < 0 && System.Enum.TryParse(action, out KeyCode key))
                {
                    Debug.Log($"Input: key {key} {(value != 0f ? "down" : "up")}");
                    Input.SetKey(key, value != 0f);
                    continue;
                }
                // a joystick's axis, as the legacy input reads it (Joy1Axis10)
                if (ReInput.mapping.GetActionId(action) < 0 && action.StartsWith("Joy") && action.Contains("Axis"))
                {
                    Debug.Log($"Input: axis {action} = {value.ToString(CultureInfo.InvariantCulture)}");
                    Input.SetAxis(action, value);
                    continue;
                }
                if (ReInput.mapping.GetActionId(action) < 0 && Screens.Widget(action, value)) continue;
                if (ReInput.mapping.GetActionId(action) < 0)
                {
                    Debug.LogError($"Input: no action '{action}'; the line at {time.ToString(CultureInfo.InvariantCulture)} s is skipped");
                    continue;
                }
                Debug.Log($"Input: {action} = {value.ToString(CultureInfo.InvariantCulture)}");
                ReInput.players.GetPlayer(0).SetActionValue(action, value);
            }
        }
    }
}
