namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Reports uses of enumeration elements whose name changed.
    /// </summary>
    public sealed class EnumerationElementNameChangedIssue : EnumerationElementChangedIssue<EnumerationElementNameChangedIssueDefinition>
    {
        #region Methods

        /// <summary>
        /// Resolves the issue by renaming the element to CurrentName.
        /// </summary>
        public override bool Resolve(ResolveParams resolveParams)
        {
            return resolveParams.Rename(Definition.CurrentName);
        }

        #endregion
    }
}
