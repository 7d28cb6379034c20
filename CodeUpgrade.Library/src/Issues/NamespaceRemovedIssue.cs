using System;
using System.Collections.Generic;

using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Reports using directives of namespaces that were removed.
    /// </summary>
    public sealed class NamespaceRemovedIssue : Issue<NamespaceRemovedIssueDefinition>
    {
        #region Methods

        /// <summary>
        /// Gets the types of nodes with which the issue is compatible.
        /// </summary>
        public override IEnumerable<Type> GetCompatibleNodeTypes()
        {
            return new List<Type> { typeof(UsingDirectiveSyntax) };
        }


        /// <summary>
        /// Determines whether the specified syntax tree node is associated with the issue.
        /// </summary>
        /// <param name="originalNode">Specified syntax tree node.</param>
        /// <param name="symbol">Symbol of the specified syntax tree node.</param>
        public override bool Matches(SyntaxNode originalNode, ISymbol symbol)
        {
            return symbol is INamespaceSymbol && symbol.ToDisplayString() == Definition.FullName;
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
