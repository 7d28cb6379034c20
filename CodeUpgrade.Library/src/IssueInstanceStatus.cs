namespace Kentico.CodeUpgrade
{
    /// <summary>
    /// Encapsulates issue instance statuses.
    /// </summary>
    public enum IssueInstanceStatus
    {
        /// <summary>
        /// Detected comes first, so it is the default value of the enum.
        /// </summary>
        Detected,
        Resolved,
        CanBeResolved
    }
}
