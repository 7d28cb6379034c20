/*
 * Reports a type moved elsewhere. IssueLoader creates it when the names before the last separator
 * differ, and the message shows both full names in signature markup.
 */
namespace Kentico.CodeUpgrade.Issues {
	public sealed class TypeMovedIssueDefinition : IIssueDefinition {
		#region Required Parameters
		public string Kind;
		public string FullName;
		public string CurrentFullName;

		#endregion

		#region IIssueDefinition Members

		public Instructions GetInstructions() {
			return InstructionsConverter.ParseInstructions($"{Kind.UpperCaseFirst()} [signature]{this.FullName}[/signature] [b]was moved[/b] to [signature]{this.CurrentFullName}[/signature].");
		}

		#endregion
	}
}
