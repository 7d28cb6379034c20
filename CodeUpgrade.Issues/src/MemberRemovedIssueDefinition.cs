/*
 * Reports a removed member. The inherited kind and signature fields plus the Instructions
 * parameter form the message, with the translated instructions placed after the marked-up
 * signature.
 */
namespace Kentico.CodeUpgrade.Issues {
	public sealed class MemberRemovedIssueDefinition : MemberChangedIssueDefinition {
		#region Required Parameters
		public string Instructions;

		#endregion

		#region IIssueDefinition Members

		public override Instructions GetInstructions() {
			return InstructionsConverter.ParseInstructions(string.Format("{0} {1} [signature]{2}[/signature] [b]was removed[/b]. {3}",
				DeclaringTypeKind.UpperCaseFirst(), this.Kind.ToLowerInvariant(), this.Signature, InstructionsConverter.TranslateInstructions(this.Instructions)));
		}

		#endregion
	}
}
