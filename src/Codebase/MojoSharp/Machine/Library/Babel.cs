/*
 * Reads and writes named signals through the output service, calling it directly on the script
 * thread with no hop to the main thread.
 */
using MojoSharp.Context;
using MojoSharp.SmartObjects;
using TellaDor.Services;
using Zenject;

namespace MojoSharp.Machine {
	public class Babel : Class {

		[Inject]
		private IOutputService outputService;

		public Babel(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm, stack, context, mainThread) { }

		[ClassMethod("void", "string babelSignal, float value", "Set specified babel signal with the given value. Possible values: SET_QUIZMODE, SET_QUIZTIME")]
		public void SetValue() {
			// The number is the last argument, so it pops before the signal name.
			var value = Stack.PopNumber();
			string babelSignal = Stack.PopString();
			outputService.WriteValue(babelSignal, value);
		}
		
		[ClassMethod("float", "string babelSignal", "Get specified babel signal's float value. Possible values: QUIZ_ANSWER_A, QUIZ_ANSWER_B, QUIZ_ANSWER_C, QUIZ_ANSWER_D")]
		public void GetValue() {
			string babelSignal = Stack.PopString();
			// The value that was read is pushed as this method's result for the script.
			Stack.Push(outputService.ReadValue(babelSignal));
		}
	}
}
