/*
 * Extension form of StringUtils.AddExtension: "log".AddExtension("txt") gives "log.txt".
 */
namespace TellaDor.Extensions
{
    public static class StringExtensions
    {
        public static string AddExtension(this string fileName, string extension)
        {
            return StringUtils.AddExtension(fileName, extension);
        }
    }
}
