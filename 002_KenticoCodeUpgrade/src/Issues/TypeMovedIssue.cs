using Microsoft.CodeAnalysis;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Reports mentions of types that were moved to another namespace.
    /// </summary>
    public sealed class TypeMovedIssue : TypeChangedIssue<TypeMovedIssueDefinition>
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
        /// Full name of the type.
        /// </summary>
        protected override string GetFullName()
        {
            return Definition.FullName;
        }

        #endregion
    }
}
