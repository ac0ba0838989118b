/*
 * WaitUntilTrue blocks the caller, rereading the flag with Volatile.Read each step; it returns
 * only once the flag is true.
 */
using System.Threading;

namespace MojoSharp.Utils {
	public static class ThreadUtils {
		public static void Sleep(int milliseconds) => Thread.Sleep(milliseconds);

		public static void WaitUntilTrue(ref bool flag, int stepMilliseconds) {
			while (!Volatile.Read(ref flag)) {
				Thread.Sleep(stepMilliseconds);
			}
		}
	}
}
