/*
 * Base for script-callable library classes, holding the VM, the shared argument Stack, the Context
 * and the main-thread helper, plus a sleep of one frame's length.
 */
using MojoSharp.Context;
using Zenject;

namespace MojoSharp.Machine {
	public abstract class Class {

		protected VirtualMachine VM;
		protected Stack Stack;
		protected Context.Context Context;
		protected MainThreadHelper MainThread;

		/// <summary>
		/// Frame time in milliseconds, truncated: 0.0166 seconds gives 16.
		/// </summary>
		protected int DeltaTime => (int)((float) MainThread.GetValue("DeltaTime") * 1000);
		
		protected void WaitUntilNextFrame() => Utils.ThreadUtils.Sleep(DeltaTime);

		protected Class(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) {
			VM = vm;
			Stack = stack;
			Context = context;
			MainThread = mainThread;
		}

	}
}
