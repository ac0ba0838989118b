/*
 * Records a replay of a simulation exercise into a binary file. Once dependencies are injected,
 * the service collects a ReplayRecordController for each replay object that is spawned, found in
 * the scene when the network plugin initializes, or belongs to the remote vehicle. In simulation
 * mode, recording starts when the orchestrator finishes loading. InitializeInScene opens
 * Temp/replay_<SessionID>.smkr and writes its header data. While recording, each FixedUpdate
 * advances a frame index and asks every controller to record that frame. StopRecord appends the
 * frame count, each controller's data and an end marker, closes the writer and LZMA-compresses the
 * file to .smkrz.
 */
namespace TellaDor.Services.Replay
{
	using System;
	using System.Text;
	using System.IO;
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;

	using TellaDor;
	using TellaDor.Configuration;
	using TellaDor.Services.Registry;
	using TellaDor.SimulatorModes;
	using TellaDor.Services.Orchestrator.Plugins;
    using VehicleDynamics;
    using TellaDor.Exceptions;
	using Zenject;

	public class RecordService : MonoService, IRecordService
	{

        const string logTag = "RecorderService";

		/// <summary>
		/// The GameObject that InitializeInScene creates through the spawner.
		/// </summary>
		public GameObject serviceRecorder;

		/// <summary>
		/// -1 means no frame has been recorded yet; the first recorded FixedUpdate raises it to 0,
		/// which triggers OnStartRecord.
		/// </summary>
		private int recordIndex = -1;

		IGameObjectCreationService spawner;
		DiContainer container;
		IContextService context;
		IOrchestrator orchestrator;

		List<ReplayRecordController> controllers = new List<ReplayRecordController>();

		INetInitializeSecondStepPlugin scenePlugin;
		IVehicleService vehicleService;
		bool isRecording;
		BinaryWriter writer;
		FileStream replayFileStream;
        IErrorHandler errorHandler;

		public override event ServiceReady OnServiceReady;
		public override event ServiceInitializationFailed OnServiceFailed;

		public override string ServiceName
		{
			get{ return this.GetType().ToString(); } 
		}

		public int CurrentIndex
		{
			get{ return this.recordIndex; }
		}

		public event Action OnStartRecord;

		#region InSceneResources
		public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
		{
			// A duplicate instance raises OnServiceFailed and returns before any file is opened.
			if (CheckInstance())
			{
                if (OnServiceFailed != null)OnServiceFailed(this, ReplayCodes.SERVICE, ErrorLevel.ERROR, String.Format("Service {0} has been instanced twice", ServiceName));
				return;
			}

			// The file is opened and its initial data written here, so these fields come before
			// the frame data that StopRecord appends.
			OpenReplayFile();
			WriteInitialData(exerciseConfiguration);

			spawner.Create(this.serviceRecorder);


			IsServiceReady = true;

			if(ObjectUtil.IsNotNull(this.OnServiceReady))
			{
				OnServiceReady(this);
			}
		}

		public void OnExerciseEndInScene()
		{
			IsServiceReady = false;
		}


		/// <summary>
		/// Stops recording first, so the file is written and compressed while the controllers still
		/// exist. Then it detaches the coroutine and the events and drops the controller list; the
		/// list is null afterwards, so this instance is not meant to record again.
		/// </summary>
		public void FinalizeInScene()
		{
            if(this.isRecording)
            {
                this.StopRecord();
            }
            if(ObjectUtil.IsNotNull(PIVehicleCoroutine))
            {
                StopCoroutine(this.PIVehicleCoroutine);
            }
            if(vehicleService != null)
            {
                vehicleService.OnRemoteVehicle -= this.OnRemoteVehicle;
            }
            spawner.OnReplayGameObjectSpawn -= this.OnReplayGameObjectSpawn;
            this.controllers.Clear();
            this.controllers = null;
		}
		#endregion

		/// <summary>
		/// Zenject method injection: it stores the dependencies and hooks up the events.
		/// OnLoadComplete is subscribed only in simulation mode, so in other modes recording starts
		/// only when StartRecord is called directly.
		/// </summary>
		[Inject]
		private void Resolve(INetInitializeSecondStepPlugin netSecondStep, IGameObjectCreationService spawner, IContextService context, IOrchestrator orchestrator, ISimulatorModes simMode, DiContainer container, IErrorHandler errorHandler, IVehicleService vehicleService)
		{
			this.spawner = spawner;
			this.context = context;
			this.container = container;
			this.orchestrator = orchestrator;
            this.errorHandler = errorHandler;

			this.scenePlugin = netSecondStep;
            this.vehicleService = vehicleService;

            netSecondStep.OnPluginInitialized += OnNetGosUp;
			spawner.OnReplayGameObjectSpawn += this.OnReplayGameObjectSpawn;
            vehicleService.OnRemoteVehicle += this.OnRemoteVehicle;
            if(simMode.IsSimulationMode())
			{
				orchestrator.OnLoadComplete += OnLoadComplete;
			}
		}

        private void OnRemoteVehicle()
        {
            PIVehicleCoroutine = this.StartCoroutine(this.Co_RegisterPI());
        }

        Coroutine PIVehicleCoroutine;
        /// <summary>
        /// Polls once a second until the remote vehicle, its graphic and a VehicleLightsDescriptor
        /// child all exist. It then adds two controllers flagged PI, one for the vehicle graphic
        /// and one for the lights object. It keeps waiting as long as any of them is missing, until
        /// FinalizeInScene stops it.
        /// </summary>
        IEnumerator<WaitForSeconds> Co_RegisterPI()
        {
            while(ObjectUtil.IsNull(vehicleService.RemoteMotorVehicle) ||
                ObjectUtil.IsNull(vehicleService.RemoteMotorVehicle.GraphicVehicle) || 
                ObjectUtil.IsNull(vehicleService.RemoteMotorVehicle.GraphicVehicle.GetComponentInChildren<VehicleLightsDescriptor>())
                )
            {
                yield return new WaitForSeconds(1);
            }

            AddController(vehicleService.RemoteMotorVehicle.GraphicVehicle, true);
            AddController(vehicleService.RemoteMotorVehicle.GraphicVehicle.GetComponentInChildren<VehicleLightsDescriptor>().gameObject, true);
        }

        #region EventResponse

        /// <summary>
        /// One-shot handler: it unsubscribes first, then registers the replay objects already
        /// present in the scene.
        /// </summary>
        void OnNetGosUp(IOrchestratorPlugin plugin)
		{
			this.scenePlugin.OnPluginInitialized -= this.OnNetGosUp;
            this.LoadSceneReplayObjects();
		}

		void OnLoadComplete()
		{
			// Unsubscribes so that recording starts only once per load.
			orchestrator.OnLoadComplete -= this.OnLoadComplete;
			this.StartRecord();
		}

		public void StartRecord()
		{
            // Resets numbering so that the next FixedUpdate records frame 0.
            this.recordIndex = -1;
			this.isRecording = true;
		}

		public void StopRecord()
		{
			// The guard makes a second call, or a call when recording never started, do nothing.
			if(!isRecording)
			{
				return;
			}

			// Frame data must be written before the writer is flushed and closed below.
			WriteFile();


			this.isRecording = false;
			writer.Flush();
			writer.Close();
			this.SaveReplayFile(BuildFileName());
		}

		public void SaveReplayFile(string path)
		{
			string zipped_path = BuildFileNameZipped();
			if (File.Exists(zipped_path))
			{
				File.Delete(zipped_path);
			}
			
			// A return value of 1 counts as success; only then is the raw .smkr deleted. On
			// failure the raw file is kept and an error is logged.
			if (lzma.LzmaUtilEncode(path, zipped_path) != 1)
			{
                Debug.LogError(logTag + " Error creating zip file [" + zipped_path + "] from file [" + path + "]");
			}
			else
			{
				File.Delete(BuildFileName());
			}
		}

		#endregion



		private void FixedUpdate()
		{
			if(!this.isRecording)
			{
				return;
			}
			
            // Every controller receives the same index. For example, three recorded FixedUpdates
            // produce frames 0, 1 and 2 and leave recordIndex at 2, which is the value WriteFile
            // stores.
            this.recordIndex ++;
			
			foreach (ReplayRecordController controller in controllers)
			{
				controller.Record(this.recordIndex);
			}
            // Raised after frame 0 has been recorded by all controllers.
            if (this.recordIndex == 0 && this.OnStartRecord != null)
			{
				this.OnStartRecord();
			}
			
		}

		void LoadSceneReplayObjects()
		{
            // Only objects registered for the Replay registry type are passed on, through the same
            // path used for spawned objects.
            foreach (RegistrableIdentity it in FindObjectsOfType<RegistrableIdentity>())
            {
				if (it.IsRegistredOnType(RegistryType.Replay))
				{
                    this.OnReplayGameObjectSpawn(it.gameObject);
				}
			}
		}

		private void OnReplayGameObjectSpawn(GameObject go)
		{
			// Objects without replay identity are logged and skipped, so they get no controller.
			if (!GameObjectUtils.IsReplayObject(go))
			{
				Debug.LogError(logTag + String.Format(" GameObject [{0}] doesn't contains a ReplayIdentity component. This game object cannot be recorder", go.name));
				return;
			}
			this.AddController(go, false);

		}

        private void AddController(GameObject go, bool PI)
        {
            this.controllers.Add(new ReplayRecordController(go, container, PI));
        }

		private void OpenReplayFile()
		{
			string recordFileName = BuildFileName();

			if (File.Exists(recordFileName))
			{
				File.Delete(recordFileName);
			}
			
			// Any old file was deleted above, so CreateNew does not fail on an existing path. The
			// writer stores strings length-prefixed in ASCII.
			replayFileStream = new FileStream(recordFileName, FileMode.CreateNew);
			this.writer = new BinaryWriter(replayFileStream, Encoding.ASCII);
		}

		private void WriteVersion()
		{
			// The file starts with an int version of 0.
			this.writer.Write(0);
		}

		private void WriteDeltaTime()
		{
			this.writer.Write(Time.fixedDeltaTime);
		}

		private void WriteInitialData(IExerciseConfiguration exercise)
		{
			this.WriteVersion();
			this.WriteHeader();
			this.WriteExerciseConfiguration(exercise);
			this.WriteDeltaTime();
		}

		private void WriteExerciseConfiguration(IExerciseConfiguration exerciseConfiguration)
		{
			IExerciseTemplate template = exerciseConfiguration.ExerciseTemplate;

			this.writer.Write(template.Id);
			// BinaryWriter.Write(string) throws on null, so null or empty values are written as
			// empty strings.
			this.writer.Write(string.IsNullOrEmpty(exerciseConfiguration.Id) == true ? string.Empty : exerciseConfiguration.Id);
			this.writer.Write(string.IsNullOrEmpty(exerciseConfiguration.Title) == true ? string.Empty : exerciseConfiguration.Title);
			this.writer.Write(string.IsNullOrEmpty(exerciseConfiguration.Description) == true ? string.Empty : exerciseConfiguration.Description);

			Dictionary<string, string> variables = this.context.OriginalExerciseParameteres;

			// The count is stored as a short and followed by key/value string pairs; a count above
			// 32767 would wrap in the cast.
			this.writer.Write((short)variables.Keys.Count);

			foreach(string key in variables.Keys)
			{
				string value = variables[key];
				this.writer.Write(key);
				this.writer.Write(value);
			}
		}

		private void WriteHeader()
		{
			// After the version comes an int -3, then the date, time, student name and the
			// SCENARIO and VEHICLE_TYPE parameters. Both keys must exist, or the dictionary
			// indexer throws KeyNotFoundException.
			this.writer.Write(-3);
			this.writer.Write(DateTime.Now.ToString("dd/MM/yyyy"));
			this.writer.Write(DateTime.Now.ToString("HH:mm"));
			this.writer.Write(this.context.CurrentStudent.Name);
			this.writer.Write(context.OriginalExerciseParameteres["SCENARIO"]);
			this.writer.Write(context.OriginalExerciseParameteres["VEHICLE_TYPE"]);
		}


		private void WriteFile()
		{
			// The frame data section holds the last frame index, then each controller's data in
			// list order, then the "@EF" end marker string.
			writer.Write(recordIndex);
			
			this.controllers.ForEach(c => c.ToFile(this.writer, true));

			writer.Write("@EF");
		}

		private string BuildFileName()
		{
			return StringUtils.AddExtension (BuildFileNameNoExtension(), "smkr");
		}

		private string BuildFileNameZipped()
		{
			return StringUtils.AddExtension (BuildFileNameNoExtension(), "smkrz");
		}

		private string BuildFileNameNoExtension()
		{
			// Relative path built from the SessionID context variable; the compressed and raw file
			// names differ only by extension.
			return "Temp/replay_" + this.context.GetVariableValue<string>("SessionID");
		}
	}
}
