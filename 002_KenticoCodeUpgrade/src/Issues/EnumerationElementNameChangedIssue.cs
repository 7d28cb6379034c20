namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Reports uses of enumeration elements whose name changed.
    /// </summary>
    public sealed class EnumerationElementNameChangedIssue : EnumerationElementChangedIssue<EnumerationElementNameChangedIssueDefinition>
    {
    }
}
