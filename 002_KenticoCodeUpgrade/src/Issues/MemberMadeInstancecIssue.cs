using System;
using System.Collections.Generic;

using Microsoft.CodeAnalysis;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Reports uses of members which were static but are now instance and their uses have to be fixed.
    /// </summary>
    public class MemberMadeInstancecIssue : Issue<MemberMadeInstanceIssueDefinition>
    {
        #region Public methods

        /// <summary>
        /// Gets the types of nodes with which the issue is compatible.
        /// </summary>
        public override IEnumerable<Type> GetCompatibleNodeTypes()
        {
            // Lists no node types and never matches, so this issue never reports anything in code.
            return new List<Type>();
        }


        /// <summary>
        /// Determines whether the specified syntax tree node is associated with the issue.
        /// </summary>
        /// <param name="originalNode">Specified syntax tree node.</param>
        /// <param name="symbol">Symbol of the specified syntax tree node.</param>
        public override bool Matches(SyntaxNode originalNode, ISymbol symbol)
        {
            return false;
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
