using Microsoft.CodeAnalysis;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Reports uses of members whose name changed.
    /// </summary>
    public sealed class MemberNameChangedIssue : MemberChangedIssue<MemberNameChangedIssueDefinition>
    {
        #region Methods

        /// <summary>
        /// Resolves the issue by renaming the member to CurrentName.
        /// </summary>
        public override bool Resolve(ResolveParams resolveParams)
        {
            return resolveParams.Rename(Definition.CurrentName);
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
