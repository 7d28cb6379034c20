/*
 * Abstract base that adds no state; subclasses must implement GetInstructions.
 */
namespace Kentico.CodeUpgrade.Issues {
	public abstract class IssueDefinitionBase : IIssueDefinition {
		#region IIssueDefinition Members

		public abstract Instructions GetInstructions();

		#endregion
	}
}
