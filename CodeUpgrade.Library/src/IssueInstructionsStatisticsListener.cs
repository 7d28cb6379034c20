/*
 * Counts logged issues by the text of their instructions and prints the ten most frequent. Issues
 * with the same instruction text share one count.
 */
using System.Collections.Generic;

namespace Kentico.CodeUpgrade
{
    public sealed class IssueInstructionsStatisticsListener : AbstractIssueStatisticsListener
    {
        public override void Log(IssueInstance instance)
        {
            Increment(mInstructionsStatistics, instance.Issue.GetInstructions().ToText());
        }

        public override void Report()
        {
            Report(mInstructionsStatistics, "Top 10 instructions:", 10);
        }

        private readonly Dictionary<string, int> mInstructionsStatistics = new Dictionary<string, int>();
    }
}
