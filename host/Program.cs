// The start: stands in for the Unity player. It builds the boot scene (the project and scene contexts with the
// program's installers, and FsmConfigurator), registers the assets that the repo does not hold (the simulator FSM and
// the exercise's scenery, built in code), runs the frame loop at a fixed step for the seconds given on the command
// line, feeding the trainee's input from an optional input file, and exits. A third argument is an exercise file
// (an ExerciseConfig, whose VEHICLE_TYPE chooses the machine) or a configuration file of another mode.
using System;
using System.Globalization;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public const float FrameStep = 1f / 60f;

        public static int Main(string[] args)
        {
            float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 3f;
            InputFile input = args.Length > 1 && args[1].Length > 0 ? InputFile.Read(args[1]) : null;
            if (args.Length > 2 && Screens.IsLogin(args[2])) Screens.Start(args[2]);
            else if (args.Length > 2 && Cockpit.IsStation(args[2])) Cockpit.Start(args[2], args.Length > 3 ? args[3] : null);
            else if (args.Length > 2 && Boot.IsExercise(args[2])) Boot.Start(Boot.LoadExercise(args[2]));
            else if (args.Length > 2 && Replay.IsReplay(args[2])) Replay.Play(args[2]);
            else if (args.Length > 2 && DebugMode.IsDebug(args[2])) Replay.Play(args[2]);
            else if (args.Length > 2) TrainingManagerRun.Start(args[2]);
            else Boot.Start();
            int frames = Mathf.CeilToInt(seconds / FrameStep);
            for (int i = 0; i < frames; i++)
            {
                input?.Apply();
                EngineLoop.Frame(FrameStep);
            }
            Debug.Log($"Host: ran {Time.frameCount} frames, {Time.time:F2} s of simulated time");
            Boot.Quit();
            return 0;
        }
    }
}
