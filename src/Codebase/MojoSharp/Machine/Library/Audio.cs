/*
 * Script wrappers that pop audio arguments and forward play, load and stop requests to the
 * training manager service on the main thread.
 */
using MojoSharp.Context;
using TellaDor.Services;
using Zenject;

namespace MojoSharp.Machine {
	public class Audio : Class {
		
		[Inject]
		private ITrainingManagerSceneService tm;

		public Audio(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm, stack, context, mainThread) { }

		[ClassMethod("void", "string id", "Plays the audio with the given id")]
		public void Play() {
			string audioId = Stack.PopString();
			MainThread.Execute(() => {
				tm.PlayAudioClip(audioId);
			});
		}
		
		[ClassMethod("void", "string id, string fileName", "Loads the given audio with the given id")]
		public void Load() {
			// The file name is the second argument, so it is on top and pops first.
			string fileName = Stack.PopString();
			string audioId = Stack.PopString();
			MainThread.Execute(() => {
				// The path joins the root and the name with a slash: root "Audio" and "a.wav" give
				// "Audio/a.wav".
				tm.LoadAudioClip(audioId, tm.AudioPathRoot() + "/" + fileName);
			});
		}
		
		[ClassMethod("void", "", "Stops playing audio, if any")]
		public void Stop() {
			MainThread.Execute(() => {
				tm.StopAudioClip();
			});
		}
	}
}
