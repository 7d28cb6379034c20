/*
 * Reports a removed namespace from FullName alone and tells users to delete the related using
 * directives.
 */
namespace Kentico.CodeUpgrade.Issues {
	public sealed class NamespaceRemovedIssueDefinition : IIssueDefinition {
		#region Required Parameters

		public string FullName;

		#endregion

		#region IIssueDefinition Members

		public Instructions GetInstructions() {
			return InstructionsConverter.ParseInstructions($"Namespace [signature]{this.FullName}[/signature] [b]was removed[/b]. Remove all related using statements from your code.");
		}

		#endregion
	}
}
