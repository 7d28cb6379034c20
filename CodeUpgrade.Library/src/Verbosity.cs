/*
 * Integer output levels; a message prints when its level is at most VerboseLevel.
 */
namespace Kentico.CodeUpgrade
{
    public class Verbosity
    {
        public const int NONE = 0;
        public const int BRIEF = 1;
        /// <summary>
        /// MAX adds per-file and per-reference lines on top of BRIEF summaries.
        /// </summary>
        public const int MAX = 2;
    }
}
