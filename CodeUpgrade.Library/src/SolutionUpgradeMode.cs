namespace Kentico.CodeUpgrade
{
    /// <summary>
    /// Encapsulates possibilities of solution upgrade modes.
    /// </summary>
    public enum SolutionUpgradeMode
    {
        /// <summary>
        /// DetectIssues comes first, so it is the default value of the enum.
        /// </summary>
        DetectIssues,
        DetectCheckResolve,
        ResolveIssues
    }
}
