/*
 * Reports a renamed parameter of a member. IssueLoader fills all five fields by name, and the
 * message shows the old and new parameter names in name markup after the member signature.
 */
namespace Kentico.CodeUpgrade.Issues {
	public class ParameterNameChangedIssueDefinition : IIssueDefinition {
		#region Required parameters

		public string Kind;
		public string DeclaringTypeKind;
		public string Signature;
		public string ParameterName;
		public string CurrentParameterName;

		#endregion

		#region IIssueDefinition Members

		public Instructions GetInstructions() {
			return InstructionsConverter.ParseInstructions($"{DeclaringTypeKind.UpperCaseFirst()} {this.Kind.ToLowerInvariant()} [signature]{this.Signature}[/signature] parameter [name]{this.ParameterName}[/name] [b]was renamed[/b] to [name]{CurrentParameterName}[/name].");
		}

		#endregion
	}
}
