using System;
using System.Collections.Generic;

using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Base for issues of changed types. Each mention of the type by name is reported at the name.
    /// </summary>
    public abstract class TypeChangedIssue<T> : Issue<T> where T : IIssueDefinition
    {
        #region Public Methods

        /// <summary>
        /// Gets the types of nodes with which the issue is compatible.
        /// </summary>
        public override IEnumerable<Type> GetCompatibleNodeTypes()
        {
            return new List<Type> { typeof(IdentifierNameSyntax), typeof(GenericNameSyntax) };
        }


        /// <summary>
        /// Determines whether the specified syntax tree node is associated with the issue.
        /// </summary>
        /// <param name="originalNode">Specified syntax tree node.</param>
        /// <param name="symbol">Symbol of the specified syntax tree node.</param>
        public override bool Matches(SyntaxNode originalNode, ISymbol symbol)
        {
            return symbol.IsType(GetFullName());
        }


        /// <summary>
        /// Validates syntax tree node and symbol match.
        /// </summary>
        /// <param name="originalNode">Original syntax tree node.</param>
        /// <param name="symbol">Original symbol.</param>
        /// <returns>True if the match is valid or can't be determined.</returns>
        /// <remarks>
        /// The keyword var stands for the type without naming it.
        /// </remarks>
        public override bool ValidateMatch(SyntaxNode originalNode, ISymbol symbol)
        {
            return !(originalNode is IdentifierNameSyntax name && name.IsVar);
        }

        #endregion


        #region Protected Methods

        /// <summary>
        /// Gets the whole name that the name of a type ends, such as A.B.Type for Type.
        /// </summary>
        /// <param name="node">Name of the type.</param>
        protected static SyntaxNode GetFullNameNode(SyntaxNode node)
        {
            while ((node.Parent is QualifiedNameSyntax qualifiedName && qualifiedName.Right == node)
                || (node.Parent is MemberAccessExpressionSyntax memberAccess && memberAccess.Name == node))
            {
                node = node.Parent;
            }

            return node;
        }


        /// <summary>
        /// Full name of the type.
        /// </summary>
        protected abstract string GetFullName();

        #endregion
    }
}
