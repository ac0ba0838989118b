/*
 * Replays recorded telemetry. It loads a semicolon-separated file into per-column timelines keyed
 * by replay frame index, then answers value lookups for the replay service's current index.
 * InitializeInScene takes the file path from the context, subscribes to the global telemetry
 * service and parses the file. It marks itself ready even when the path lookup failed or the file
 * is missing. Parsing reads the header, then the data rows, then FinishTelemetryTimeLine fills
 * integer frames from zero up to the replay's last index. FinalizeInScene unsubscribes, drops the
 * timeline and closes the file handles.
 */
using TellaDor;
using TellaDor.Exceptions;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Zenject;

public class ReplayTelemetryService : ITelemetryService
{
    [Inject] private ISceneReplayService replayService;
    [Inject] private IErrorHandler errorHandler;
    [Inject] private IContextService context;
    [Inject] private IGlobalTelemetryService _globalTelemetryService;

    /// <summary>
    /// A fixed Spanish culture lets numbers with a comma decimal separator parse, e.g. "3,5" reads
    /// as 3.5.
    /// </summary>
    private static CultureInfo cultureInfo = new CultureInfo("es-ES");


    /// <summary>
    /// Maps each column header to a map of replay frame index to value; ReadTelemetryFile rebuilds
    /// it and FinalizeInScene sets it to null.
    /// </summary>
    private Dictionary<string, Dictionary<int, float>> timeLine = new Dictionary<string, Dictionary<int, float>>();

    private StreamReader reader;
    private FileStream stream;
    private bool hasTelemetryFile;
    public string ServiceName => GetType().ToString();
    public bool IsServiceReady { get; private set; }
    public event ServiceReady OnServiceReady;
    public event ServiceInitializationFailed OnServiceFailed;

    public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        string telemetryPath=null;
        try
        {
            telemetryPath = context.GetVariableValue<string>("TelemetryFilePath");
        }
        catch(Exception e)
        {
            Debug.Log(e.Message);
            // The failure is reported but setup continues with a null path, which File.Exists
            // treats as missing, so the else branch runs.
            OnServiceFailed?.Invoke(this, 37, 3, e.Message);
        }
        _globalTelemetryService.SubscribeTelemetryService(this);
        if (File.Exists(telemetryPath))
        {
            hasTelemetryFile = true;
            try
            {
                OpenTelemetryFile(telemetryPath);
                ReadTelemetryFile();
            }
            catch (Exception e)
            {
                // Any open or parse failure lands here, including a file with a header but no data
                // rows, where FinishTelemetryTimeLine reads the first element of an empty list.
                Debug.LogError("File [" + telemetryPath + "] not found after decompress operation\n " + e.Message);
            }
        }
        else
        {
            hasTelemetryFile = false;
            string path = context.GetVariableValue<string>("ReplayFilePath");
            Debug.LogError($"Telemetry file [{telemetryPath}] not found of replay [{path}]");
        }
        // Ready is signalled on every path, so consumers should check ExistsTelemetryInfo or
        // ContainsId before relying on values.
        IsServiceReady = true;
        OnServiceReady?.Invoke(this);
    }

    public void FinalizeInScene()
    {
        _globalTelemetryService.UnsubscribeTelemetryService();
        timeLine.Clear();
        // Lookups on the timeline throw once it is null, so none should run after FinalizeInScene.
        timeLine = null;

        if (ObjectUtil.IsNotNull(stream))
        {
            stream.Close();
        }

        if (ObjectUtil.IsNotNull(reader))
        {
            reader.Close();
        }
    }

    public void OnExerciseEndInScene()
    {
    }

    private void OpenTelemetryFile(string path)
    {
        // The stream and reader stay open until FinalizeInScene closes them.
        stream = new FileStream(path, FileMode.Open);
        reader = new StreamReader(stream);
    }

    private void ReadTelemetryFile()
    {
        // Create Dictionaries
        timeLine = new Dictionary<string, Dictionary<int, float>>();

        // First Line
        string[] split = reader.ReadLine().Split(';');
        BuildFirstLine(split);
        // This is a snapshot of the header names. BuildLine assigns columns to keys by position,
        // so this list must follow header column order, and header names must be distinct.
        var keys = timeLine.Keys.ToList();
        var timeStamps = new List<int>();
        // Builds the timeline
        while (!reader.EndOfStream)
        {
            split = reader.ReadLine().Split(';');
            // The last column of each row is the integer replay frame index the row belongs to.
            var index = int.Parse(split[split.Length - 1]);
            timeStamps.Add(index);
            BuildLine(split, keys, index);
        }

        FinishTelemetryTimeLine(keys, timeStamps);
        keys.Clear();
        timeStamps.Clear();
    }

    private void BuildFirstLine(string[] split)
    {
        // Columns 0 to 3 and the last column are not telemetry channels; only columns 4 to
        // Length-2 become timeline keys.
        for (int i = 4; i < split.Length - 1; i++)
        {
            timeLine[split[i]] = new Dictionary<int, float>();
        }
    }

    private void BuildLine(string[] split, List<string> keys, int index)
    {
        int j = 0;
        for (int i = 4; i < split.Length - 1; i++)
        {
            float value;
            // A cell that fails to parse leaves value at 0, which is then stored as that frame's
            // value.
            float.TryParse(split[i], NumberStyles.Float, cultureInfo, out value);
            timeLine[keys[j++]][index] = value;
        }
    }

    private void FinishTelemetryTimeLine(List<string> keys, List<int> timeStamps)
    {
        // Completes the timeline to the first index of timeStamp
        var actual = timeStamps[0];
        // Frames before the first recorded row get 0; e.g. a first timestamp of 3 fills frames 0,
        // 1 and 2.
        for (int i = 0; i < timeStamps[0]; i++)
        {
            foreach (var k in keys)
            {
                timeLine[k][i] = 0;
            }
        }

        // Interpolates the timeline
        for (int j = 1; j < timeStamps.Count; j++)
        {
            // actual is incremented before writing, so each gap fills frames prev+1 to next
            // inclusive. A row whose index is not above actual adds nothing.
            while (actual < timeStamps[j])
            {
                actual++;
                foreach (var k in keys)
                {
                    var initialValue = timeLine[k][timeStamps[j - 1]];
                    var targetValue = timeLine[k][timeStamps[j]];
                    var t = MathUtils.Scale(actual, timeStamps[j - 1], timeStamps[j], 0, 1);
                    // Gear, hour and counter-like channels step to the next row's value instead of
                    // blending; e.g. gear 2 at frame 10 and gear 3 at frame 14 gives 3 for frames
                    // 11 to 14.
                    if (k.Equals(TelemetryId.GearShift.Header) || 
                        k.Equals(TelemetryId.TruckTime.Header) ||
                        k.Equals(TelemetryId.TruckLoad.Header) ||
                        k.Equals(TelemetryId.CycleLoad.Header) ||
                        k.Equals(TelemetryId.CycleTime.Header) ||
                        k.Equals(TelemetryId.CycleDistance.Header) ||
                        k.Equals(TelemetryId.XEGear.Header) ||
                        k.Equals(TelemetryId.CurrentDaytimeHour.Header))
                    {
                        timeLine[k][actual] = targetValue;
                    }
                    else
                    {
                        // Other channels blend between the two rows' values by t.
                        timeLine[k][actual] = Mathf.Lerp(initialValue, targetValue, t);
                    }
                }
            }
        }

        //Fill up to current replay index
        while (actual < replayService.LastReplayIndex)
        {
            actual++;
            foreach (var k in keys)
            {
                timeLine[k][actual] = timeLine[k][actual - 1];
            }
        }
    }

    // Gets value by its ID. ID performs a 'switch-case-like' that maps the requested value
    // to a unique string, decreasing the harmful access of magic strings.
    public float GetValue(TelemetryId id)
    {
        // Throws KeyNotFoundException when the header or current index is absent; it returns 0
        // only when no replay service is injected.
        return ObjectUtil.IsNotNull(replayService) ? timeLine[id.Header][replayService.CurrentReplayIndex] : 0;
    }

    public bool TryGetValue(TelemetryId id, out float value)
    {
        Dictionary<int, float> dict;
        if (timeLine.TryGetValue(id.Header, out dict))
        {
            // These cumulative truck and cycle channels are read 60 frames behind the current
            // index. At frame 100, frame 40 is read; at frame 0, frame 0 is read; at frames 1 to
            // 59 the negative index misses and the method returns false.
            if(id.Header.Equals(TelemetryId.TruckLoad.Header) || 
                id.Header.Equals(TelemetryId.TruckTime.Header)||
                id.Header.Equals(TelemetryId.TruckDistance.Header) || 
                id.Header.Equals(TelemetryId.CycleLoad.Header) ||
                id.Header.Equals(TelemetryId.CycleTime.Header) ||
                id.Header.Equals(TelemetryId.CycleDistance.Header))
            {
                if(dict.TryGetValue(replayService.CurrentReplayIndex > 0 ? replayService.CurrentReplayIndex - 60 : 0,out value))
                {
                    return true;
                }
            }
            else if (dict.TryGetValue(replayService.CurrentReplayIndex, out value))
            {
                return true;
            }
        }
        // -1 together with false marks a missing header or frame.
        value = -1;
        return false;
    }

    public bool ContainsId(TelemetryId id)
    {
        // Checks only the header, not whether the current frame has a value.
        return (ObjectUtil.IsNotNull(replayService) && timeLine.ContainsKey(id.Header));
    }

    public bool ExistsTelemetryInfo()
    {
        return hasTelemetryFile;
    }
}
