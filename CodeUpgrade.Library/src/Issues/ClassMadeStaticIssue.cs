using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Reports mentions of classes that were made static, other than as the qualifier of their members.
    /// </summary>
    public sealed class ClassMadeStaticIssue : TypeChangedIssue<ClassMadeStaticIssueDefinition>
    {
        #region Methods

        /// <summary>
        /// Validates syntax tree node and symbol match.
        /// </summary>
        /// <param name="originalNode">Original syntax tree node.</param>
        /// <param name="symbol">Original symbol.</param>
        /// <returns>True if the match is valid or can't be determined.</returns>
        /// <remarks>
        /// Static members are still reached through the class, so the qualifier of a member access stays valid code.
        /// </remarks>
        public override bool ValidateMatch(SyntaxNode originalNode, ISymbol symbol)
        {
            var name = GetFullNameNode(originalNode);

            return base.ValidateMatch(originalNode, symbol) && !(name.Parent is MemberAccessExpressionSyntax memberAccess && memberAccess.Expression == name);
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
