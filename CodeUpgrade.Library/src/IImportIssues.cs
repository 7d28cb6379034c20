using System.Collections.Generic;

namespace Kentico.CodeUpgrade
{
    /// <summary>
    /// Represents interface for importing issues.
    /// </summary>
    public interface IImportIssues
    {
        /// <summary>
        /// Imports the issues.
        /// </summary>
        List<Issue> GetIssues();
    }
}
