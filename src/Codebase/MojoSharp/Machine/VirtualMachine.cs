/*
 * Runs bytecode one instruction at a time: literal values are pushed, and calls are dispatched by
 * class and method name to a ClassMethodsSet. Each machine builds its own ClassMethodsSet and
 * injects it from the container.
 */
using System;
using MojoSharp.Compilator;
using MojoSharp.Context;
using UnityEngine;
using Zenject;

namespace MojoSharp.Machine {
	public class VirtualMachine {

		private readonly Stack stack = new Stack();
		private readonly ClassMethodsSet classMethods = new ClassMethodsSet();
		/// <summary>
		/// Volatile because Finish is called from a thread other than the one in Run; once set, it
		/// is never cleared.
		/// </summary>
		private volatile bool finished;

		public VirtualMachine(Context.Context context, MainThreadHelper mainThread, DiContainer container) {
			classMethods.Init(this, stack, context, mainThread);
			classMethods.Inject(container);
		}

		public void Run(ByteCode code) {
			foreach (ByteCode.Instruction instruction in code.Instructions) {
				if (finished) {
					return;
				}
				if (!instruction.IsCall) {
					stack.Push(instruction.Value);
					continue;
				}
				try {
					classMethods.Execute(instruction.Class, instruction.Method);
				}
				catch (Exception e) {
					Debug.LogError($"MojoSharp: {instruction.Class}.{instruction.Method} failed: {e.Message}");
					// Clearing drops the failed call's leftover arguments, so they cannot feed the
					// next call.
					stack.Clear();
				}
			}
			stack.Clear();
		}

		public void Finish() => finished = true;

		public void Destroy() {
			Finish();
			classMethods.Destroy();
		}
	}
}
