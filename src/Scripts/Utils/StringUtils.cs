/// <summary>Small string helpers.</summary>
public static class StringUtils
{
    /// <summary>The file name with the extension (given without its dot) appended.</summary>
    public static string AddExtension(string fileName, string extension)
    {
        return fileName + "." + extension;
    }

    /// <summary>The text without the suffix at its end, or the text as it is if it does not end with it.</summary>
    public static string RemoveSuffix(string text, string suffix)
    {
        return text.EndsWith(suffix) ? text.Substring(0, text.Length - suffix.Length) : text;
    }

    /// <summary>A name written as a Babel board names its signals: upper case, words joined by underscores ("quiz answer a" is QUIZ_ANSWER_A).</summary>
    public static string ToBabelSignalString(string name)
    {
        return name.Trim().Replace(' ', '_').Replace('-', '_').ToUpperInvariant();
    }
}
