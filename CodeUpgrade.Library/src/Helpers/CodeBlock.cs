namespace Kentico.CodeUpgrade.Helpers
{
    /// <summary>
    /// Kind of code block in markup, given by the regular expressions of its start and end delimiters.
    /// </summary>
    internal class CodeBlock
    {
        public string StartExpression { get; private set; }
        public string EndExpression { get; private set; }

        /// <summary>
        /// The block is a markup comment.
        /// </summary>
        public bool Comment { get; set; }

        /// <summary>
        /// The block is inline code within the markup, rather than a server script block.
        /// </summary>
        public bool Inline { get; set; }

        public CodeBlock(string startExpression, string endExpression)
        {
            StartExpression = startExpression;
            EndExpression = endExpression;
        }
    }
}
