using Microsoft.CodeAnalysis;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Reports mentions of enumerations that were removed, while some of their elements were moved.
    /// </summary>
    public sealed class EnumerationResignedIssue : TypeChangedIssue<EnumerationResignedIssueDefinition>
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
