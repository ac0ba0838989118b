using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>Files that the tuning tools write and read, relative to the application's persistent data folder.</summary>
public static class WriteTempFileUtils
{
    /// <summary>Writes the lines to the file, making its folder if it is not there.</summary>
    public static void WriteFile(string fileName, List<string> lines)
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        CreateDirectory(ExtractDirectory(path));
        File.WriteAllLines(path, lines);
    }

    public static void CreateDirectory(string directory)
    {
        if (!string.IsNullOrEmpty(directory))
            Directory.CreateDirectory(directory);
    }

    /// <summary>The folder part of a file's path.</summary>
    public static string ExtractDirectory(string fileName)
    {
        return Path.GetDirectoryName(fileName);
    }
}
