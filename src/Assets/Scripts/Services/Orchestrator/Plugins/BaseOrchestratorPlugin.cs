/*
 * A common base for orchestrator plugins. A subclass's Initialize calls base.Initialize, does its
 * work, and then reports the outcome with Initialized or Failed; its Dispose ends with Disposed.
 * Each of these raises the matching IOrchestratorPlugin event for whoever listens. Progress text
 * goes to the HUD message passed to Initialize, and DoDelay puts off an action by one frame
 * through the coroutine service so that the text is drawn first.
 */
using System;
using System.Collections.Generic;
using TellaDor.Configuration;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public abstract class BaseOrchestratorPlugin : IOrchestratorPlugin
    {
        [Inject] protected ICoroutineService coroutineService;
        [Inject] protected IConfiguration globalConfiguration;

        public event OrchestratorPluginEvent OnPluginInitialized;
        public event OrchestratorPluginEvent OnPluginDisposed;
        public event OrchestratorPluginErrorEvent OnPluginError;

        private HUD.IHUDMessage progressMessage;

        public virtual void Initialize(HUD.IHUDMessage progressMessage)
        {
            // Kept so that PrintProgress can write to the same HUD message later.
            this.progressMessage = progressMessage;
            Log("Initializing");
        }

        public abstract void Dispose();

        protected void Initialized()
        {
            Log("Initialized");
            OnPluginInitialized?.Invoke(this);
        }

        protected void Failed(int code, string msg)
        {
            // Raises only the error event and logs nothing; the code and message go to the
            // listener as given.
            OnPluginError?.Invoke(this, code, msg);
        }

        protected void Disposed()
        {
            // Stops every coroutine this plugin started, including DoDelay actions still waiting,
            // before disposal is announced.
            coroutineService.StopAllCoroutines(this);
            OnPluginDisposed?.Invoke(this);
        }

        protected void Log(string msg)
        {
            Debug.Log("[" + GetType().Name + "] " + msg);
        }

        // Shows the progress in the loading message
        protected void PrintProgress(string msg)
        {
            // Before Initialize, or when the message is null, progress is only logged.
            if (progressMessage != null)
            {
                progressMessage.message = msg;
            }
            Log(msg);
        }

        // Shows the progress, then goes on with the action in the next frame, so the message is seen
        protected void DoDelay(string msg, Action action)
        {
            PrintProgress(msg);
            coroutineService.StartCoroutine(this, Delay(action));
        }

        private IEnumerator<float> Delay(Action action)
        {
            yield return CoroutineUtils.WaitForTheNextFrame();
            action();
        }
    }
}
