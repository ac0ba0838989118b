/*
 * Writes lines of text to a file under Application.persistentDataPath, first creating any
 * subfolders named in the file name.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class WriteTempFileUtils
{
    public static void WriteFile(string fileName, List<string> lines)
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        CreateDirectory(ExtractDirectory(path));
        File.WriteAllLines(path, lines);
    }

    public static void CreateDirectory(string directory)
    {
        // Skips folder creation when the path has no folder part.
        if (!string.IsNullOrEmpty(directory))
            Directory.CreateDirectory(directory);
    }

    public static string ExtractDirectory(string fileName)
    {
        return Path.GetDirectoryName(fileName);
    }
}
