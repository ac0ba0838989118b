/*
 * Scene component that holds named bytecode methods and runs them on a machine set by the manager,
 * each call on its own background thread. Unknown names, or a missing machine, return silently.
 */
using System.Collections.Generic;
using System.Threading;
using MojoSharp.Compilator;
using MojoSharp.Machine;
using UnityEngine;

namespace MojoSharp.SmartObjects {
	public class SmartObject : MonoBehaviour {

		public GameObject ParentObject;

		private readonly Dictionary<string, ByteCode> methods = new Dictionary<string, ByteCode>();
		private VirtualMachine machine;
		private Thread thread;

		protected virtual void Awake() {
			if (ParentObject == null) {
				ParentObject = gameObject;
			}
		}

		public bool IsRunning => thread != null && thread.IsAlive;

		public void AddMethod(string name, ByteCode code) => methods[name] = code;

		public bool HasMethod(string name) => methods.ContainsKey(name);

		public void SetMachine(VirtualMachine vm) => machine = vm;

		public void ExecuteMethod(string name) {
			if (machine == null || !methods.TryGetValue(name, out ByteCode code)) {
				return;
			}
			Thread previous = thread;
			// Each new thread first joins the previous one, so calls on one object run one after
			// another in call order; the machine field is read when the thread runs, not when it
			// is queued.
			thread = new Thread(() => {
				previous?.Join();
				machine.Run(code);
			}) { IsBackground = true, Name = "MojoSharp " + name };
			thread.Start();
		}

		public void FinishThread() => machine?.Finish();

		protected virtual void OnDestroy() => machine?.Destroy();
	}
}
