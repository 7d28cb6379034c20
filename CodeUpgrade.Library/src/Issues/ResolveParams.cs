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
        /// Renames the node, see <see cref="SyntaxHelper.Rename"/>, and tells the rewriter that the code changed.
        /// </summary>
        /// <param name="newName">New identifier.</param>
        /// <returns>False when the node has no name to change.</returns>
        public bool Rename(string newName)
        {
            var node = SyntaxHelper.Rename(Node, newName);
            if (node == null)
            {
                return false;
            }

            Node = node;
            Rewriter.CodeChanged();

            return true;
        }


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
