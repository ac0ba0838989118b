/*
 * Holds one instance of a script-callable class and invokes its registered methods by name, with
 * no arguments.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using MojoSharp.Machine;
using UnityEngine;
using Zenject;

namespace MojoSharp.Utils {
	public class ExecutableMethodHolder {

		private object instance;
		private readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public void CreateInstance(Type type, VirtualMachine vm, Stack stack, Context.Context context, Context.MainThreadHelper mainThread) {
			// The type needs a public constructor taking the machine, stack, context and
			// main-thread helper, in that order.
			instance = Activator.CreateInstance(type, vm, stack, context, mainThread);
		}

		/// <summary>
		/// Methods are keyed by name only, so overloads replace one another and the last one added
		/// wins.
		/// </summary>
		public void Add(MethodInfo method) => methods[method.Name] = method;

		public void ExecuteMethod(string method) {
			if (!methods.TryGetValue(method, out MethodInfo methodInfo)) {
				throw new MissingMethodException(instance.GetType().Name, method);
			}
			try {
				methodInfo.Invoke(instance, null);
			}
			catch (TargetInvocationException e) {
				// Rethrows the method's own exception, so the caller logs its real message.
				throw e.InnerException;
			}
		}

		public void Inject(DiContainer container) {
			try {
				container.Inject(instance);
			}
			catch (Exception e) {
				Debug.LogWarning("MojoSharp: " + instance.GetType().Name + " has not all that it needs: " + e.Message);
			}
		}

		public void Destroy() {
			methods.Clear();
			instance = null;
		}
	}
}
