/*
 * Reports a renamed type. CurrentName is either a parameter or the short name IssueLoader takes
 * from a moved type's CurrentFullName when the namespaces match.
 */
namespace Kentico.CodeUpgrade.Issues {
	public sealed class TypeNameChangedIssueDefinition : IIssueDefinition {
		#region Required Parameters
		public string Kind;
		public string FullName;
		public string CurrentName;

		#endregion

		#region IIssueDefinition Members

		public Instructions GetInstructions() {
			return InstructionsConverter.ParseInstructions($"{Kind.UpperCaseFirst()} [signature]{this.FullName}[/signature] [b]was renamed[/b] to [signature]{this.CurrentName}[/signature].");
		}

		#endregion
	}
}
