using System;

namespace Kentico.CodeUpgrade
{
    /// <summary>An implementation of a standard console based log listener</summary>
    public sealed class ConsoleSolutionUpgradeListener : ISolutionUpgradeListener
    {
        /// <summary>Logs information about found issue</summary>
        /// <param name="instance">Instance to log to the console</param>
        public void Log(IssueInstance instance)
        {
            Console.WriteLine();
            Console.WriteLine("Source: {0}", instance.Line.Trim());
            Console.WriteLine(" Issue: {0}", instance.Issue.GetInstructions());
            // Indexes are zero-based, so one is added to show 1-based line and column.
            Console.WriteLine("  File: {0} at {1}:{2}", instance.FilePath, instance.LineIndex + 1, instance.CharacterIndex + 1);
            Console.WriteLine("Status: {0}", instance.Status);
        }

        /// <summary>Logs error</summary>
        /// <param name="message">Simple message</param>
        /// <param name="exception">Exception  (optional) </param>
        public void LogError(string message, Exception exception)
        {
            Console.WriteLine();
            Console.WriteLine("! {0}", message);
            // The exception is optional; only the message line is printed without it.
            if (exception != null)
            {
                Console.WriteLine("! Exception: {0}", exception.Message);
                Console.WriteLine("! Stack trace: {0}", exception.StackTrace);
            }
        }
    }
}
