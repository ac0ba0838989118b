namespace TellaDor.Extensions
{
    public static class StringExtensions
    {
        /// <summary>The file name with that extension (StringUtils.AddExtension).</summary>
        public static string AddExtension(this string fileName, string extension)
        {
            return StringUtils.AddExtension(fileName, extension);
        }
    }
}
