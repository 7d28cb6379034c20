namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Reports uses of enumeration elements that were removed.
    /// </summary>
    public sealed class EnumerationElementRemovedIssue : EnumerationElementChangedIssue<EnumerationElementRemovedIssueDefinition>
    {
    }
}
