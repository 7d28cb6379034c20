using Microsoft.CodeAnalysis;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Reports uses of members which were static but are now instance and their uses have to be fixed.
    /// </summary>
    public class MemberMadeInstancecIssue : MemberChangedIssue<MemberMadeInstanceIssueDefinition>
    {
        #region Public methods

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
