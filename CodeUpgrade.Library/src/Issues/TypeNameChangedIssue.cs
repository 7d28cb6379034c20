using Microsoft.CodeAnalysis;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Reports mentions of types whose name changed.
    /// </summary>
    public sealed class TypeNameChangedIssue : TypeChangedIssue<TypeNameChangedIssueDefinition>
    {
        #region Methods

        /// <summary>
        /// Resolves the issue by renaming the type to CurrentName.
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
        /// Full name of the type.
        /// </summary>
        protected override string GetFullName()
        {
            return Definition.FullName;
        }

        #endregion
    }
}
