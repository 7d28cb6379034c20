using System.Linq;

namespace Kentico.CodeUpgrade.ExtensionMethods
{
    /// <summary>
    /// Contains system.string extension methods.
    /// </summary>
    public static class StringExtension
    {
        /// <summary>
        /// Returns string whose double quotes are escaped.
        /// </summary>
        /// <param name="str">The string.</param>
        public static string EscapeQuotes(this string str)
        {
            // Doubling quotes is the escape form used inside C# verbatim strings.
            return str.Replace("\"", "\"\"");
        }


        /// <summary>
        /// Compares the given string to array of strings for matches.
        /// </summary>
        public static bool IsOneOf(this string needle, params string[] haystack)
        {
            // Ordinal, case-sensitive comparison; a null needle matches only a null entry.
            return haystack.Contains(needle);
        }
    }
}
