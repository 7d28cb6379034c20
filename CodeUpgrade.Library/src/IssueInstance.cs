/*
 * Records one match of an issue in a syntax tree. The constructor reads the file path, the
 * zero-based line and column where the node starts, that whole source line and the node's own
 * text. ToString shows these with one-based numbers and a marker line under the match.
 */
using System.Threading;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Text;

namespace Kentico.CodeUpgrade
{
    public sealed class IssueInstance
    {
        public string FilePath;
        public int LineIndex;
        public int CharacterIndex;

        public string Line;
        public string Expression;      // Matched expression

        public readonly Issue Issue;
        public readonly IssueInstanceStatus Status;

        public string RegionName;      // #region containing the matched expression
        public bool IsCustomFile;


        public IssueInstance(Issue issue, IssueInstanceStatus status, SyntaxNode node)
        {
            LinePosition lp = node.SyntaxTree.GetLineSpan(node.Span).StartLinePosition;

            Issue = issue;
            Status = status;

            FilePath = node.SyntaxTree.FilePath;

            // For a node that spans several lines, only the line where it starts is kept.
            Line = node.SyntaxTree.GetText(CancellationToken.None).Lines[lp.Line].ToString();
            Expression = node.SyntaxTree.GetText(CancellationToken.None).GetSubText(node.Span).ToString();

            LineIndex = lp.Line;
            CharacterIndex = lp.Character;
        }

        /// <summary>Gets string information about the issue</summary>
        /// <returns>Returns the string instruction</returns>
        public override string ToString()
        {
            // With CharacterIndex 4 and Expression "Foo()" (length 5), the marker is "    ^---^".
            // The first caret falls under column 5, and the second falls on the last character of
            // the match.
            return $"\r\nFile: {FilePath}" +
                   $"\r\nLine number: {LineIndex + 1}" +
                   $"\r\nChar number: {CharacterIndex + 1}" +
                   $"\r\nCode: {Line}" +
                   $"\r\n      {"^".PadLeft(CharacterIndex + 1, ' ') + "^".PadLeft(Expression.Length - 1, '-')}" +
                   $"\r\nInstructions: {Issue.GetInstructions().ToText().Trim()}" +
                   "\r\n";
        }
    }
}
