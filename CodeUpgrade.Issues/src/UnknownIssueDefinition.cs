/*
 * Fallback for UNKNOWN resolutions that reports the signature as removed with no resolution yet.
 * Its four fields can be set, but the message uses only Kind and Signature.
 */
namespace Kentico.CodeUpgrade.Issues {
	public class UnknownIssueDefinition : IIssueDefinition {
		#region Required Parameters

		public string Kind;
		public string Signature;
		public string DeclaringTypeKind;
		public string DeclaringTypeSignature;

		#endregion

		#region IIssueDefinition Members

		public Instructions GetInstructions() {
			return InstructionsConverter.ParseInstructions($"{Kind.UpperCaseFirst()} [signature]{Signature}[/signature] [b]was removed[/b]. The resolution is not available yet.");
		}

		#endregion
	}
}
