using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Reports classes that derive from a class which was sealed.
    /// </summary>
    public sealed class ClassSealedIssue : TypeChangedIssue<ClassSealedIssueDefinition>
    {
        #region Methods

        /// <summary>
        /// Validates syntax tree node and symbol match.
        /// </summary>
        /// <param name="originalNode">Original syntax tree node.</param>
        /// <param name="symbol">Original symbol.</param>
        /// <returns>True if the match is valid or can't be determined.</returns>
        /// <remarks>
        /// Only a class that derives from the sealed class breaks, so only the mentions in base lists stay valid.
        /// </remarks>
        public override bool ValidateMatch(SyntaxNode originalNode, ISymbol symbol)
        {
            return base.ValidateMatch(originalNode, symbol) && GetFullNameNode(originalNode).Parent is SimpleBaseTypeSyntax;
        }


        /// <summary>
        /// Gets instructions for resolving the issue.
        /// </summary>
        public override Instructions GetInstructions()
        {
            return Definition.GetInstructions();
        }


        /// <summary>
        /// Full name of the type.
        /// </summary>
        protected override string GetFullName()
        {
            return Definition.FullName;
        }

        #endregion
    }
}
