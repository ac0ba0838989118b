/*
 * Collects vehicle telemetry and, once recording starts, sends it to three places: a
 * semicolon-separated file under Temp, the output service as Babel signals, and the network
 * through NetTelemetryManager. InitializeInScene loads the telemetry lists from the vehicle's
 * static info, opens the file and waits for the record service's OnStartRecord. That handler sets
 * _canWrite and starts two coroutines: one writes a file line every deltaTime seconds, the other
 * pushes values every BabelTelemetrydeltaTime seconds. FinalizeInScene clears _canWrite, which
 * ends both loops at their next check, and closes the network manager.
 */
using Assets.tellador.Scripts;
using TellaDor.Extensions;
using TellaDor.ObjectManagement;
using TellaDor.Util;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Telemetry
{
    public class TelemetryService : MonoService, ITelemetryService
    {
        /// <summary>
        /// Seconds between file lines. It is read once when WriteInfo starts, so later changes do
        /// not affect a running loop.
        /// </summary>
        public float deltaTime = 1;
        /// <summary>
        /// Seconds between pushes to the output service; it is likewise read once per run of
        /// TelemetryToBabel.
        /// </summary>
        public float BabelTelemetrydeltaTime=0.1f;

        [Inject] private IContextService context;
        [Inject] private IDataBusService busService;
        [Inject] private INetworkService netService;
        [Inject] private IOrchestrator orchestrator;
        [Inject] private IOutputService outputService;
        [Inject] private VehicleDynamics.IVehicleService vehicleService;
        [Inject] private ICoroutineService coroutineService;
        [Inject] private INetworkMessageService netMesssageService;
        [Inject] private IGlobalTelemetryService _globalTelemetryService;
        [Inject] private IRecordService recordService;

        /// <summary>
        /// Filled by TelemetryConfig.GetConfig: telemetryData feeds the file and the network, and
        /// babelTelemetryData feeds the output service.
        /// </summary>
        private IEnumerable<TelemetryData> telemetryData;
        private IEnumerable<TelemetryData> babelTelemetryData;
        private NetTelemetryManager netTelemetry;
        private StreamWriter _writer;
        /// <summary>
        /// Shared stop flag for both coroutines; it is set true only in OnStartRecord and false in
        /// FinalizeInScene.
        /// </summary>
        private bool _canWrite;
        private TelemetryToBabel telemetryToBabelData;

        #region ISceneService Impl
        public override event ServiceReady OnServiceReady;

        public override event ServiceInitializationFailed OnServiceFailed;

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // When CheckInstance returns true, the service reports a failure and stops before
            // subscribing or opening any file.
            if (CheckInstance())
            {
                if (OnServiceFailed != null)
                {
                    OnServiceFailed(this, ExceptionType.SOLUTION, TraceType.ERROR, string.Format("Service {0} has been instanced twice", ServiceName));
                }
                return;
            }

            _globalTelemetryService.SubscribeTelemetryService(this);
            LoadData();
            // The file is created at initialization, before recording starts, so it exists even if
            // OnStartRecord never fires.
            OpenReplayFile();
            netTelemetry = new NetTelemetryManager();
            recordService.OnStartRecord += OnStartRecord;
            IsServiceReady = true;
            if (ObjectUtil.IsNotNull(OnServiceReady))
            {
                OnServiceReady(this);
            }
        }

        private void OpenReplayFile()
        {
            if (!Directory.Exists("Temp"))
            {
                Directory.CreateDirectory("Temp");
            }

            var fileName = BuildFileName();
            // AutoFlush pushes each line to the file as soon as it is written, rather than holding
            // it until the writer is closed.
            _writer = new StreamWriter(fileName);
            _writer.AutoFlush = true;
        }

        private void OnStartRecord()
        {
            // Unsubscribing first means a later OnStartRecord cannot start a second pair of
            // coroutines writing to the same file.
            recordService.OnStartRecord -= OnStartRecord;
            // Must be set before the coroutines start, because TelemetryToBabel checks it
            // immediately and would otherwise end at once.
            _canWrite = true;
            StartCoroutine(TelemetryToBabel());
            StartCoroutine(WriteInfo(telemetryData));
            netTelemetry.InitSendMode(netService, netMesssageService, coroutineService, telemetryData);
        }

        public void FinalizeInScene()
        {
            _globalTelemetryService.UnsubscribeTelemetryService();
            _canWrite = false;
            if (ObjectUtil.IsNotNull(netTelemetry))
            {
                netTelemetry.Close();
            }
            telemetryData = null; 

            IsServiceReady = false;
        }

        public void OnExerciseEndInScene()
		{
        
        }
        #endregion

        #region ITelemetryService Impl

        public float GetValue(TelemetryId id)
        {
            return TelemetryConfig.GetDataForId(id).ToValueFloat();
        }

        public bool TryGetValue(TelemetryId id, out float value)
        {
            value = TelemetryConfig.GetDataForId(id).ToValueFloat();
            // -1 serves as the not-available marker, so a real reading of exactly -1 also returns
            // false.
            return value != -1.0f;
        }

        public bool ContainsId(TelemetryId id)
        {
            // Only ids kept in the loaded telemetry list count; the item returned for the id is
            // tested for membership in that list.
            return telemetryData.Contains(TelemetryConfig.GetDataForId(id));
        }
        #endregion

        #region private methods
        private void LoadData()
        {
            telemetryToBabelData = vehicleService.StaticInfo.TelemetryToBabel;
            if(ObjectUtil.IsNull(telemetryToBabelData))
            {
                Debug.LogError("TelemetryService Default Babel Telemetry File not found.");
                // The failure is reported but loading continues, so GetConfig is still called with
                // the null asset.
                if (ObjectUtil.IsNotNull(OnServiceFailed))
                {
                    OnServiceFailed(this, ExceptionType.SCENE_SETUP, TraceType.FATAL, string.Format("Default Babel Telemetry File not found."));
                }
            }
            TelemetryConfig.GetConfig(busService, vehicleService.StaticInfo.TelemetryFilter, telemetryToBabelData, out telemetryData,out babelTelemetryData);
        }

        IEnumerator WriteInfo(IEnumerable<TelemetryData> dataToWrite)
        {
            var elapsedTime = 0.0f;

            var waitForSeconds = new WaitForSeconds(deltaTime);

            // The using block disposes the writer when the loop ends after FinalizeInScene clears
            // _canWrite.
            using (_writer)
            {
                _writer.WriteLine(BuildHeaderLine(dataToWrite));
                // The header is written at once; the first data line follows after the next fixed
                // update.
                yield return new WaitForFixedUpdate();

                while (_canWrite)
                {
                    _writer.WriteLine(BuildTelemetryLine(telemetryData,elapsedTime));
                    // elapsedTime counts lines, not seconds. It grows by 1 per line whatever
                    // deltaTime is, so it equals seconds only when deltaTime is 1. With deltaTime
                    // 0.5, the third data line is stamped 2 after about one second.
                    elapsedTime++;
                    yield return waitForSeconds;
                }
            }
            _writer.Close();
        }

         IEnumerator TelemetryToBabel()
        {
            var waitForSeconds = new WaitForSeconds(BabelTelemetrydeltaTime);

            while (_canWrite)
            {
               TelemetryLineForBabel(babelTelemetryData);
                yield return waitForSeconds;
            }
        }

        private string BuildHeaderLine(IEnumerable<TelemetryData> data)
        {
            // Column order follows the enumeration of the data, and BuildTelemetryLine enumerates
            // the same collection, so values line up with their headers. For two signals the
            // header is Timestamp;h1;h2;Replay.
            var builder = "Timestamp";
            foreach (var telemetryData in data)
            {
                builder += ";" + telemetryData.ToHeaderString();
            }
            builder += ";" + "Replay";
            return builder;
        }

        void TelemetryLineForBabel(IEnumerable<TelemetryData> data)
        {
            foreach (var telemetryData in data)
            {
                // A single telemetry item can feed several Babel signals, and each receives the
                // same float value.
                foreach (var babelSignal in telemetryData.GetBabelSignals())
                {
                      outputService.WriteValue(babelSignal, telemetryData.ToValueFloat());
                }
            }
        }

        private string BuildTelemetryLine(IEnumerable<TelemetryData> data,float elapsedTime)
        {
            StringBuilder builder = new StringBuilder();
            // Example with two signals: "3;v1;v2;12", where 3 is the line count and 12 is the
            // record service's current index, which fills the Replay column.
            builder.Append((elapsedTime).ToString());
            foreach (var datum in data)
            {
                builder.Append("" + ";");
                builder.Append(datum.ToValueString());
            }
            builder.Append("" + ";");
            builder.Append(recordService.CurrentIndex);

            return builder.ToString();
        }

        private string BuildFileName()
        {
            // The result is Temp/telemetry_ followed by the SessionID after AddExtension with
            // "smkt", a path relative to the working directory.
            var extension = context.GetVariableValue<string>("SessionID");
            return @"Temp/" + "telemetry_" + extension.AddExtension("smkt");
        }

        public bool ExistsTelemetryInfo()
        {
            // Always true, regardless of what was loaded.
            return true;
        }
        #endregion
    }
}
