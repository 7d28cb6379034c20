/*
 * Counts logged issues by the short name of their runtime issue class. It prints every type's
 * count, highest first, because Report is called without a limit.
 */
using System.Collections.Generic;

namespace Kentico.CodeUpgrade
{
    public sealed class IssueTypeStatisticsListener : AbstractIssueStatisticsListener
    {
        public override void Log(IssueInstance instance)
        {
            Increment(mIssueTypeStatistics, instance.Issue.GetType().Name);
        }

        public override void Report()
        {
            Report(mIssueTypeStatistics, "Found issue statistics:");
        }

        private readonly Dictionary<string, int> mIssueTypeStatistics = new Dictionary<string, int>();
    }
}
