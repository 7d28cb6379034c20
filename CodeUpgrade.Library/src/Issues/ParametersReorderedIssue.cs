using System;
using System.Collections.Generic;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Reports calls of members whose parameters were reordered.
    /// </summary>
    public sealed class ParametersReorderedIssue : MemberChangedIssue<ParametersReorderedIssueDefinition>
    {
        #region Methods

        /// <summary>
        /// Gets the types of nodes with which the issue is compatible: the calls of the member and the declarations that override it.
        /// </summary>
        public override IEnumerable<Type> GetCompatibleNodeTypes()
        {
            return CallNodeTypes;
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
