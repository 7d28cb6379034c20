using Microsoft.CodeAnalysis;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Reports uses of members that were removed from the API.
    /// </summary>
    public sealed class MemberRemovedIssue : MemberChangedIssue<MemberRemovedIssueDefinition>
    {
        #region Methods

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
