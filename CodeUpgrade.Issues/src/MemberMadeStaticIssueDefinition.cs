/*
 * Reports a member changed from instance to static. The three fields are filled by IssueLoader
 * from same-named parameters, and the marked-up message starts with the capitalised type kind.
 */
namespace Kentico.CodeUpgrade.Issues {
	public class MemberMadeStaticIssueDefinition : IIssueDefinition {
		#region Required parameters

		public string Signature;
		public string Kind;
		public string DeclaringTypeKind;

		#endregion

		#region IIssueDefinition Members

		public Instructions GetInstructions() {
			return InstructionsConverter.ParseInstructions($"{DeclaringTypeKind.UpperCaseFirst()} {this.Kind.ToLowerInvariant()} [signature]{this.Signature}[/signature] [b]was made static[/b].");
		}

		#endregion
	}
}
