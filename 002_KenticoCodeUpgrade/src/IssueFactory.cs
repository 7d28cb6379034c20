using Microsoft.CodeAnalysis;
using Kentico.CodeUpgrade.Issues;

namespace Kentico.CodeUpgrade
{
    /// <summary>
    /// Creates no issues; it holds no state and exposes no members.
    /// </summary>
    public class IssueFactory
    {
        public IssueFactory()
        {
        }
    }
}
