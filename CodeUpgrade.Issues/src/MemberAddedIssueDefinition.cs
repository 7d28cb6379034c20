/*
 * Reports a member added to a type. IssueLoader fills Signature, Kind and DeclaringTypeKind by
 * name, and the message puts the declaring type kind first, capitalised.
 */
namespace Kentico.CodeUpgrade.Issues {
	public sealed class MemberAddedIssueDefinition : IIssueDefinition {
		#region Required parameters

		public string Signature;
		public string Kind;
		public string DeclaringTypeKind;

		#endregion

		#region IIssueDefinition Members

		public Instructions GetInstructions() {
			return InstructionsConverter.ParseInstructions(string.Format("{0} {1} [signature]{2}[/signature] [b]was added[/b].",
				DeclaringTypeKind.UpperCaseFirst(), this.Kind.ToLowerInvariant(), this.Signature));
		}

		#endregion
	}
}
