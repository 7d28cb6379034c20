/*
 * Reports a member moved to another type. Its optional values are properties, which SetParams
 * tries before fields. IssueLoader also reads CurrentFullName to decide between a move, a rename,
 * or both.
 */
namespace Kentico.CodeUpgrade.Issues {
	public sealed class MemberMovedIssueDefinition : MemberChangedIssueDefinition {
		#region Optional Parameters
		public bool IsStatic { get; set; }
		public string CurrentDeclaringTypeKind { get; set; }
		public string CurrentFullName { get; set; }

		#endregion

		#region IIssueDefinition Members

		public override Instructions GetInstructions() {
			return
				InstructionsConverter.ParseInstructions(string.Format("{0} {1} [signature]{2}[/signature] [b]was moved[/b] to [signature]{3}[/signature].",
					DeclaringTypeKind.UpperCaseFirst(),
					this.Kind.ToLowerInvariant(),
					this.Signature,
					this.CurrentFullName));
		}

		#endregion
	}
}
