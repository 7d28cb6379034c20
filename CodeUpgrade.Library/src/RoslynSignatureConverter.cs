using Microsoft.CodeAnalysis;
using System;

namespace Kentico.CodeUpgrade
{
    /// <summary>
    /// Convertor for Roslyn signature to Kentico signature format and vice-versa.
    /// </summary>
    internal static class RoslynSignatureConverter
    {
        /// <summary>
        /// Converts Kentico method/class signature to Roslyn format.
        /// Signatures in resolutions.xml are saved in Kentico notation.
        /// </summary>
        /// <param name="kenticoSignature">Kentico notation signature</param>
        /// <param name="kind">Symbol kind</param>
        /// <returns>Roslyn notation signature</returns>
        /// <remarks>
        /// 
        /// No set conversion dictionary. What we know...
        /// 
        /// ROSLYN    KENTICO
        /// 
        /// class     (+)
        /// struct    -
        /// interface -
        /// enum      (+)
        /// 
        /// ---  . vs.  +
        /// convert "+" vs. "." - for both forms we can search for substrings, but using "." is a bit more correct
        /// 
        /// event     -
        /// field     -
        /// method    -
        /// property  -
        /// 
        /// constructor    ".[ctor](" vs. (.ctor)
        /// finalizer      -
        /// delegate       -
        /// </remarks>
        public static string FromKenticoFormat(string kenticoSignature, string kind = null)
        {
            // Nested type separators '+' become '.' so they match Roslyn display strings.
            var result = kenticoSignature.Replace('+', '.');
            result = result.Replace("System.Void", "void");

            // i > 0 requires "[ctor]" after some type name; at index 0 no conversion happens.
            var i = result.IndexOf("[ctor]");
            if (i > 0)
            {
                // Search starts at i - 2 to skip the '.' that precedes "[ctor]", finding the dot
                // before the class name. E.g. "A.B.Foo.[ctor](int)" gives name "Foo" and
                // "A.B.Foo.Foo(int)".
                var j = result.LastIndexOf('.', i - 2) + 1;
                string name = result.Substring(j, i - j - 1);

                // Generic arguments are removed from the constructor name, e.g. "List<T>" ->
                // "List".
                var k = name.IndexOf('<');
                if (k > 0)
                {
                    name = name.Substring(0, k);
                }

                result = result.Replace("[ctor]", name);
            }

            return result;
        }

    }
}
