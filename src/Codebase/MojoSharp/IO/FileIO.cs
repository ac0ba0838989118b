using System.IO;

namespace MojoSharp.IO {
	public static class FileIO {
		/// <summary>The source of a script of the exercise, from the exercise's folder.</summary>
		public static string ReadScript(string folder, string fileName) => File.ReadAllText(Path.Combine(folder, fileName));
	}
}
