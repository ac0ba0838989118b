/*
 * Tells whether the process runs in VR and reads calibrated poses of calibrable pieces from a
 * file. The VR flag is fixed once, in the constructor, from the command line. GlobalInitialization
 * only reports that flag, marks the service ready and raises OnServiceReady. Position and rotation
 * queries share one reader that scans the calibration file again on every call, so edits to the
 * file show on the next query.
 */
using System;
using System.IO;
using UnityEngine;

namespace TellaDor.Services.VR
{
    public class GlobalVRService : IGlobalVRService
    {
        /// <summary>
        /// Matched without regard to case. The argument after it picks the mode, and a mode of
        /// None, in any case, leaves VR off.
        /// </summary>
        private const string VRModeArgument = "-vrmode";
        /// <summary>
        /// Appended to Application.dataPath, so the file sits in a Temp folder beside the data
        /// folder, not inside it.
        /// </summary>
        private const string CalibrationFile = "/../Temp/calibration.vrc";
        private const char CalibrationSeparator = ';';

        private readonly bool isVR;
        /// <summary>
        /// What DebugBaseStations last applied; it starts false, so a first request to hide does
        /// nothing.
        /// </summary>
        private bool baseStationsShown;

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        public string ServiceName => GetType().Name;
        public bool IsServiceReady { get; private set; }

        public GlobalVRService()
        {
            string[] args = Environment.GetCommandLineArgs();
            int index = Array.FindIndex(args, arg => string.Equals(arg, VRModeArgument, StringComparison.OrdinalIgnoreCase));
            // Example: "-vrmode X" turns VR on; "-vrmode none", a trailing "-vrmode" with nothing
            // after it, or no flag at all leaves it off.
            isVR = index >= 0 && index + 1 < args.Length && !string.Equals(args[index + 1], "None", StringComparison.OrdinalIgnoreCase);
        }

        public void GlobalInitialization()
        {
            Debug.Log("[GlobalVRService] VR " + (isVR ? "on" : "off"));
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public bool IsVR()
        {
            return isVR;
        }

        public void DebugBaseStations(bool show)
        {
            // Outside VR every request becomes a request to hide, so the stations are never shown
            // there.
            show &= isVR;
            if (show == baseStationsShown)
            {
                return;
            }

            baseStationsShown = show;
            Debug.Log("[GlobalVRService] base stations " + (show ? "shown" : "hidden"));
        }

        public Vector3 GetCalibratedPosition(CalibrableObject.CalibrablePiece piece)
        {
            // Field 0 of a line is the piece number; the position comes from fields 1 to 3, and
            // the rotation, below, from fields 4 to 6.
            return ReadCalibration(piece, 1);
        }

        public Vector3 GetCalibratedRotation(CalibrableObject.CalibrablePiece piece)
        {
            return ReadCalibration(piece, 4);
        }

        // The calibration file holds a line a piece: its number, its local position and its local rotation (Euler
        // angles), separated by ';'. The three values from firstValue on, or INVALID_POSITION when the piece has none.
        private static Vector3 ReadCalibration(CalibrableObject.CalibrablePiece piece, int firstValue)
        {
            string path = Application.dataPath + CalibrationFile;
            if (!File.Exists(path))
            {
                return CalibrableObject.INVALID_POSITION;
            }

            foreach (string line in File.ReadAllLines(path))
            {
                string[] values = line.Split(CalibrationSeparator);
                // A line is skipped if it lacks exactly seven fields, names another piece, or has
                // any of the three values unparsable. The first line that passes wins, so a later
                // line for the same piece is never read.
                if (values.Length == 7 && int.TryParse(values[0], out int number) && number == (int)piece
                    && float.TryParse(values[firstValue], out float x)
                    && float.TryParse(values[firstValue + 1], out float y)
                    && float.TryParse(values[firstValue + 2], out float z))
                {
                    return new Vector3(x, y, z);
                }
            }

            return CalibrableObject.INVALID_POSITION;
        }
    }
}
