using Microsoft.CodeAnalysis;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Resolve params object.
    /// </summary>
    public class ResolveParams
    {
        #region Properties

        public ISyntaxRewriter Rewriter { get; private set; }
        public SyntaxNode OriginalNode { get; private set; }
        /// <summary>
        /// Settable so resolvers can pass on the rewritten node while OriginalNode stays fixed.
        /// </summary>
        public SyntaxNode Node { get; set; }

        #endregion

        #region Constructors

        public ResolveParams(ISyntaxRewriter rewriter, SyntaxNode originalNode, SyntaxNode node)
        {
            Rewriter = rewriter;
            OriginalNode = originalNode;
            Node = node;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clones this instance.
        /// </summary>
        public ResolveParams Clone()
        {
            // Shallow copy: both copies share the same rewriter and node objects.
            return new ResolveParams(Rewriter, OriginalNode, Node);
        }

        #endregion
    }
}
