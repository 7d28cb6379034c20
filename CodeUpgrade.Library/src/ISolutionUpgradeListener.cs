using System;

namespace Kentico.CodeUpgrade
{
    /// <summary>
    /// Provides methods for handling the upgrade process, which cannot be automatized - which require human inspection.
    /// </summary>
    public interface ISolutionUpgradeListener
    {
        /// <summary>
        /// Logs an issue, which requires human inspection.
        /// </summary>
        /// <param name="instance">An instance of issue - required info.</param>
        void Log(IssueInstance instance);


        /// <summary>
        /// Logs the upgrade errors.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <param name="exception">Where relevant, pass exception for stack trace parsing.</param>
        void LogError(string message, Exception exception);
    }
}
