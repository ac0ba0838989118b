/*
 * Reads a whole script file from the folder joined with the file name.
 */
using System.IO;

namespace MojoSharp.IO {
	public static class FileIO {
		public static string ReadScript(string folder, string fileName) => File.ReadAllText(Path.Combine(folder, fileName));
	}
}
