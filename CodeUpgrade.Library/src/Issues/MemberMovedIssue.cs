using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Reports uses of members that were moved to another type.
    /// </summary>
    public sealed class MemberMovedIssue : MemberChangedIssue<MemberMovedIssueDefinition>
    {
        #region Methods

        /// <summary>
        /// Resolves the use of a static member through its type by qualifying it with the type it moved to.
        /// </summary>
        public override bool Resolve(ResolveParams resolveParams)
        {
            if (!Definition.IsStatic || !(resolveParams.Node is MemberAccessExpressionSyntax memberAccess))
            {
                return false;
            }

            var newType = SyntaxHelper.BuildMemberAccess(SyntaxHelper.RemoveLastMember(Definition.CurrentFullName));
            resolveParams.Node = memberAccess.WithExpression((ExpressionSyntax)newType.WithTriviaFrom(memberAccess.Expression));
            resolveParams.Rewriter.CodeChanged();

            return true;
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
