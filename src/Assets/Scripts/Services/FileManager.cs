/*
 * Checks for and reads text files after turning backslashes into the platform's separator, so
 * "Data\a.txt" also resolves on Unix.
 */
using System.IO;

namespace TellaDor.Services
{
    public static class FileManager
    {
        public static bool existFile(string path)
        {
            return File.Exists(Normalize(path));
        }

        public static string[] readFile(string path)
        {
            // Returns the whole file as lines and throws when the file is missing.
            return File.ReadAllLines(Normalize(path));
        }

        private static string Normalize(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }
    }
}
