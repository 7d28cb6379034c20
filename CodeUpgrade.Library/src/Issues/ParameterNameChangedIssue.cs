using System;
using System.Collections.Generic;

using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Reports named arguments of parameters whose name changed.
    /// </summary>
    public sealed class ParameterNameChangedIssue : MemberChangedIssue<ParameterNameChangedIssueDefinition>
    {
        #region Methods

        /// <summary>
        /// Gets the types of nodes with which the issue is compatible.
        /// </summary>
        public override IEnumerable<Type> GetCompatibleNodeTypes()
        {
            return new List<Type> { typeof(NameColonSyntax) };
        }


        /// <summary>
        /// Determines whether the specified syntax tree node is associated with the issue.
        /// </summary>
        /// <param name="originalNode">Specified syntax tree node.</param>
        /// <param name="symbol">Symbol of the parameter that the argument names.</param>
        public override bool Matches(SyntaxNode originalNode, ISymbol symbol)
        {
            return symbol is IParameterSymbol parameter && parameter.Name == Definition.ParameterName && IsMember(parameter.ContainingSymbol);
        }


        /// <summary>
        /// Resolves the issue by renaming the named argument to CurrentParameterName.
        /// </summary>
        public override bool Resolve(ResolveParams resolveParams)
        {
            return resolveParams.Rename(Definition.CurrentParameterName);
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
