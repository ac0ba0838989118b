/*
 * Runs actions queued from script threads on Unity's main thread during Update, in queue order. It
 * also caches DeltaTime there so those threads can read it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;

namespace MojoSharp.Context {
	public class MainThreadHelper : MonoBehaviour {

		private readonly ConcurrentQueue<Action> actions = new ConcurrentQueue<Action>();
		private readonly ConcurrentDictionary<string, object> values = new ConcurrentDictionary<string, object>();

		private void Awake() {
			values["DeltaTime"] = Time.deltaTime;
		}

		public void Execute(Action action) => actions.Enqueue(action);

		public object GetValue(string name) => values[name];

		private void Update() {
			values["DeltaTime"] = Time.deltaTime;
			while (actions.TryDequeue(out Action action)) {
				// A failing action is logged, and the rest of the queue still runs.
				try {
					action();
				}
				catch (Exception e) {
					Debug.LogError("MojoSharp: a script's call failed: " + e.Message);
				}
			}
		}
	}
}
