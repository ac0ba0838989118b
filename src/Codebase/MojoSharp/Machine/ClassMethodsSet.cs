/*
 * Creates one instance of each Class subtype returned by reflection and registers it under its
 * simple type name, together with its ClassMethod-marked methods. Call Init first, then Inject
 * with the container, then Execute by class and method name. Destroy empties the map and nulls it.
 */
using MojoSharp.Context;
using MojoSharp.Utils;
using System.Collections.Generic;
using Zenject;

namespace MojoSharp.Machine {
	public class ClassMethodsSet {

		private Dictionary<string, ExecutableMethodHolder> objects;

		public void Init(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) {
			objects = new Dictionary<string, ExecutableMethodHolder>();
			foreach (var type in ReflectionUtils.GetSubTypesOfType(typeof(Class))) {
				var methodHolder = new ExecutableMethodHolder();
				methodHolder.CreateInstance(type, vm, stack, context, mainThread);
				foreach (var method in ReflectionUtils.GetMethodsWithAttribute<ClassMethod>(type)) {
					methodHolder.Add(method);
				}
				// The key is Name without its namespace, so two subtypes that share a name make
				// Add throw.
				objects.Add(type.Name, methodHolder);
			}
		}
		
		/// <summary>
		/// An unknown class name throws KeyNotFoundException; arguments travel on the shared Stack,
		/// not as parameters.
		/// </summary>
		public void Execute(string obj, string method) => objects[obj].ExecuteMethod(method);

		public void Destroy() {
			foreach (var executableMethodHolder in objects.Values) {
				executableMethodHolder.Destroy();
			}
			objects.Clear();
			objects = null;
		}
		
		public void Inject(DiContainer container) {
			foreach (var executableMethodHolder in objects.Values) {
				executableMethodHolder.Inject(container);
			}
		}
	}
}
