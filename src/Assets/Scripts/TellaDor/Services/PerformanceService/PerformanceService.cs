/*
 * Reads performance settings from configuration and, only when the enabled value is the string
 * "1", turns off vSync and sets Unity's target frame rate. After that it switches between a menu
 * rate and an in-game rate each time the workflow service reports a simulation being loaded or
 * exited. The rates default to 30 fps for menus and 60 fps in simulation when their keys are
 * missing. GlobalInitialization always ends by marking the service ready and raising
 * OnServiceReady, even when the feature is disabled.
 */
using UnityEngine;
using System;

using Zenject;
using TellaDor.Services.WorkFlow;
using TellaDor.Configuration;

namespace TellaDor.Services.PerformanceService
{
	public class PerformanceService : IPerformanceService
	{
		const string LogTag = "PerformanceService";

		[Inject]
		IConfiguration configuration;

		[Inject]
		IWorkflowService workFlow;

        int menuRate;

		int ingameRate;

		string performanceEnabled;

		#region IGlobalService implementation
		public event ServiceReady OnServiceReady;
		public event ServiceInitializationFailed OnServiceFailed;

		public string ServiceName
		{
			get{ return this.GetType().ToString(); } 
		}

		public bool IsServiceReady {
			get;
			private set;
		}

		#endregion

		public void GlobalInitialization()
		{
			GetConfigVariables();
				
			// A missing key leaves performanceEnabled null, and "1".Equals(null) is false, so
			// nothing is changed and no events are subscribed.
			if("1".Equals(this.performanceEnabled))
			{
				SetQualitySettings();
				SubscribeFlowEvents();
				// Starts at the menu rate, because no simulation has been loaded yet at
				// initialization.
				SetFPSRate(false);
			}

			FinishInitialization();
		}

		private void FinishInitialization()
		{
			IsServiceReady = true;

			if(OnServiceReady != null)
				OnServiceReady(this);
		}

		private void SubscribeFlowEvents()
		{
			workFlow.OnLoadSimulation += this.OnChangeFlowStatus;
			workFlow.OnExitSimulation += this.OnChangeFlowStatus;
		}

		/// <summary>
		/// Both the load and exit events call this handler, so the rate is chosen from
		/// CurrentFlowStatus at that moment rather than from which event fired.
		/// </summary>
		private void OnChangeFlowStatus()
		{
			// No simulacion -> 30 fps | Simulacion -> 60 fps
			SetFPSRate(workFlow.CurrentFlowStatus.Equals(WorkflowStatus.LoadSimulation) );
		}

		private void GetConfigVariables()
		{
			configuration.TryGetValue<string>("Configuration_PerformanceEnabled", out this.performanceEnabled);
			if(!configuration.TryGetValue<int>("Configuration_FPS_MenuRate", out this.menuRate))
				this.menuRate = 30;
			if(!configuration.TryGetValue<int>("Configuration_FPS_IngameRate", out this.ingameRate))
				this.ingameRate = 60;
		}

		private void SetQualitySettings()
		{
			// Unity ignores targetFrameRate while vSync is on, so vSyncCount must be 0 for
			// SetFPSRate to take effect.
			QualitySettings.vSyncCount = 0;
		}

		private void SetFPSRate(bool simulation)
		{
			Application.targetFrameRate = ( simulation ) ? this.ingameRate : this.menuRate; 
		}
	}
}
