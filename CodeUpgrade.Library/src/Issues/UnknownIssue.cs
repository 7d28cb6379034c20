using System;
using System.Collections.Generic;

using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Reports uses of types or members that were removed with no resolution available yet.
    /// </summary>
    public sealed class UnknownIssue : MemberChangedIssue<UnknownIssueDefinition>
    {
        #region Variables

        /// <summary>
        /// Kinds that name a type; such a definition is matched as a removed type whose full name is the signature.
        /// </summary>
        private static readonly HashSet<string> mTypeKinds = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase)
        {
            "Class", "Interface", "Struct", "Structure", "Enum", "Enumeration", "Delegate"
        };

        #endregion


        #region Methods

        /// <summary>
        /// Gets the types of nodes with which the issue is compatible.
        /// </summary>
        public override IEnumerable<Type> GetCompatibleNodeTypes()
        {
            return IsType ? new List<Type> { typeof(IdentifierNameSyntax), typeof(GenericNameSyntax) } : base.GetCompatibleNodeTypes();
        }


        /// <summary>
        /// Determines whether the specified syntax tree node is associated with the issue.
        /// </summary>
        /// <param name="originalNode">Specified syntax tree node.</param>
        /// <param name="symbol">Symbol of the specified syntax tree node.</param>
        public override bool Matches(SyntaxNode originalNode, ISymbol symbol)
        {
            return IsType ? symbol.IsType(Definition.Signature) : base.Matches(originalNode, symbol);
        }


        /// <summary>
        /// Validates syntax tree node and symbol match.
        /// </summary>
        /// <param name="originalNode">Original syntax tree node.</param>
        /// <param name="symbol">Original symbol.</param>
        /// <returns>True if the match is valid or can't be determined.</returns>
        public override bool ValidateMatch(SyntaxNode originalNode, ISymbol symbol)
        {
            return IsType ? !(originalNode is IdentifierNameSyntax name && name.IsVar) : base.ValidateMatch(originalNode, symbol);
        }


        /// <summary>
        /// Gets instructions for resolving the issue.
        /// </summary>
        public override Instructions GetInstructions()
        {
            return Definition.GetInstructions();
        }


        /// <summary>
        /// Signature of the member.
        /// </summary>
        protected override string GetSignature()
        {
            return Definition.Signature;
        }


        /// <summary>
        /// Kind of the member.
        /// </summary>
        protected override string GetKind()
        {
            return Definition.Kind;
        }


        /// <summary>
        /// Declaring type kind of the member.
        /// </summary>
        protected override string GetDeclaringTypeKind()
        {
            return Definition.DeclaringTypeKind;
        }

        #endregion


        #region Properties

        /// <summary>
        /// Gets whether the definition names a type rather than a member.
        /// </summary>
        private bool IsType => Definition.Kind != null && mTypeKinds.Contains(Definition.Kind);

        #endregion
    }
}
