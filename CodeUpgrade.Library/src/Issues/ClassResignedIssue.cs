using Microsoft.CodeAnalysis;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Reports mentions of classes that were removed, while some of their static members were moved.
    /// </summary>
    public sealed class ClassResignedIssue : TypeChangedIssue<ClassResignedIssueDefinition>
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
