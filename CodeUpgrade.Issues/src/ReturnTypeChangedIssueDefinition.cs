/*
 * Reports a member whose return type changed. The message lower-cases both kinds, unlike most
 * issues, and shows the old signature and the new return type's full name in signature markup.
 */
namespace Kentico.CodeUpgrade.Issues {
	public class ReturnTypeChangedIssueDefinition : IIssueDefinition {
		#region Required Parameters

		public string Kind;
		public string DeclaringTypeKind;
		public string Signature;
		public string CurrentReturnTypeFullName;

		#endregion

		#region IIssueDefinition Members

		public Instructions GetInstructions() {
			return InstructionsConverter.ParseInstructions($"Return type of {this.DeclaringTypeKind.ToLowerInvariant()} {this.Kind.ToLowerInvariant()} [signature]{this.Signature}[/signature] [b]was changed[/b] to [signature]{this.CurrentReturnTypeFullName}[/signature].");
		}

		#endregion
	}
}
