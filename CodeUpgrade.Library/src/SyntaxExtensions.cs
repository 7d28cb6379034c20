using Microsoft.CodeAnalysis;

namespace Kentico.CodeUpgrade
{
    /// <summary>
    /// Changes triavia in a <see cref="SyntaxNode"/> based on a previous node.
    /// All the operations below are just enhancement methods that make code more readable.
    /// </summary>
    public static class SyntaxExtensions
    {
        /// <summary>
        /// Copies the leading and trailing trivia from <see paramref="originalNode"/> onto <see paramref="node"/>.
        /// </summary>
        /// <param name="node">The node that receives the trivia.</param>
        /// <param name="originalNode">The original node lending the trivia.</param>
        public static SyntaxNode WithTriviaFrom(this SyntaxNode node, SyntaxNode originalNode)
        {
            // Reference equality; when the same node is passed twice it is returned unchanged.
            if (originalNode != node)
            {
                // Trivia is copied only when present, so a missing side keeps the trivia the new
                // node already has.
                if (originalNode.HasLeadingTrivia)
                {
                    node = node.WithLeadingTrivia(originalNode.GetLeadingTrivia());
                }

                if (originalNode.HasTrailingTrivia)
                {
                    node = node.WithTrailingTrivia(originalNode.GetTrailingTrivia());
                }
            }

            return node;
        }
        
        /// <summary>
        /// Copies the leading and trailing trivia from <see paramref="originalNode"/> onto <see paramref="node"/>.
        /// </summary>
        /// <param name="node">The node that receives the trivia.</param>
        /// <param name="originalNode">The original node lending the trivia.</param>
        public static SyntaxToken WithTriviaFrom(this SyntaxToken node, SyntaxToken originalNode)
        {
            // Tokens are structs, so this compares by value rather than by reference.
            if (originalNode != node)
            {
                if (originalNode.HasLeadingTrivia)
                {
                    // Leading and trailing trivia are copied separately; a token with only one
                    // side keeps its own trivia on the other.
                    node = node.WithLeadingTrivia(originalNode.LeadingTrivia);
                }

                if (originalNode.HasTrailingTrivia)
                {
                    node = node.WithTrailingTrivia(originalNode.TrailingTrivia);
                }
            }

            return node;
        }
    }
}
