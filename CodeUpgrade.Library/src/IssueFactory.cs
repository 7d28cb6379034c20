using System;
using System.Linq;
using Microsoft.CodeAnalysis;
using Kentico.CodeUpgrade.Issues;

namespace Kentico.CodeUpgrade
{
    /// <summary>
    /// Creates the issue that detects the changes described by an issue definition.
    /// </summary>
    public class IssueFactory
    {
        /// <summary>
        /// Concrete issue classes of this library; each one handles the definition type of its Issue&lt;T&gt;.
        /// </summary>
        private static readonly Type[] mIssueTypes = typeof(Issue).Assembly.GetTypes()
            .Where(type => typeof(Issue).IsAssignableFrom(type) && !type.IsAbstract)
            .ToArray();

        public IssueFactory()
        {
        }

        /// <summary>
        /// Gets the issue for the specified definition, with its <see cref="Issue{T}.Definition"/> set.
        /// </summary>
        /// <param name="definition">Definition of the issue.</param>
        public static Issue GetIssue(IIssueDefinition definition)
        {
            var issueBaseType = typeof(Issue<>).MakeGenericType(definition.GetType());
            var issueType = mIssueTypes.First(issueBaseType.IsAssignableFrom);

            var issue = (Issue)Activator.CreateInstance(issueType);
            issueBaseType.GetField(nameof(Issue<IIssueDefinition>.Definition)).SetValue(issue, definition);

            return issue;
        }
    }
}
