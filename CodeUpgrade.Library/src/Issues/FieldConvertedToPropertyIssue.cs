using System;

using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Reports problems with field members that were converted into properties.
    /// </summary>
    public sealed class FieldConvertedToPropertyIssue : MemberChangedIssue<FieldConvertedToPropertyIssueDefinition>
    {
        #region Methods

        /// <summary>
        /// Validates syntax tree node and symbol match.
        /// </summary>
        /// <param name="originalNode">Original syntax tree node.</param>
        /// <param name="symbol">Original symbol.</param>
        /// <returns>True if the match is valid or can't be determined.</returns>
        /// <remarks>
        /// Used to recognize invalid syntax and ignore them.
        /// </remarks>
        public override bool ValidateMatch(SyntaxNode originalNode, ISymbol symbol)
        {
            if (base.ValidateMatch(originalNode, symbol) && originalNode is MemberAccessExpressionSyntax && originalNode.Parent is ArgumentSyntax argument)
            {
                // A field turned into a property only breaks when passed as ref or out, so only
                // those matches stay valid.
                return !String.IsNullOrEmpty(argument.RefOrOutKeyword.Text);
            }

            return false;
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
    }
}
