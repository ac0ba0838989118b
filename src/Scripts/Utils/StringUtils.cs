/// <summary>
/// String helpers: a dot-joined extension, a suffix removed only when present, and signal names
/// trimmed and upper-cased with spaces and hyphens as underscores (" my-sig a" gives "MY_SIG_A").
/// </summary>
public static class StringUtils
{
    public static string AddExtension(string fileName, string extension)
    {
        return fileName + "." + extension;
    }

    public static string RemoveSuffix(string text, string suffix)
    {
        return text.EndsWith(suffix) ? text.Substring(0, text.Length - suffix.Length) : text;
    }

    public static string ToBabelSignalString(string name)
    {
        return name.Trim().Replace(' ', '_').Replace('-', '_').ToUpperInvariant();
    }
}
