using System;
using System.Collections.Generic;

using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Base for issues of changed enumeration elements. Each use is reported at the member access of the element.
    /// </summary>
    public abstract class EnumerationElementChangedIssue<T> : Issue<T> where T : EnumerationElementChangedIssueDefinition
    {
        #region Public Methods

        /// <summary>
        /// Gets the types of nodes with which the issue is compatible.
        /// </summary>
        public override IEnumerable<Type> GetCompatibleNodeTypes()
        {
            return new List<Type> { typeof(MemberAccessExpressionSyntax) };
        }


        /// <summary>
        /// Determines whether the specified syntax tree node is associated with the issue.
        /// </summary>
        /// <param name="originalNode">Specified syntax tree node.</param>
        /// <param name="symbol">Symbol of the specified syntax tree node.</param>
        public override bool Matches(SyntaxNode originalNode, ISymbol symbol)
        {
            return symbol is IFieldSymbol element
                && element.ContainingType.TypeKind == TypeKind.Enum
                && element.Name == Definition.Name
                && element.ContainingType.IsType(Definition.EnumerationFullName);
        }


        /// <summary>
        /// Gets instructions for resolving the issue.
        /// </summary>
        public override Instructions GetInstructions()
        {
            return Definition.GetInstructions();
        }

        #endregion
    }
}
