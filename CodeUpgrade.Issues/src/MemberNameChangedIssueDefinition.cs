/*
 * Reports a renamed member. CurrentName comes either from an XML parameter or from the short name
 * IssueLoader derives from a moved member's CurrentFullName.
 */
namespace Kentico.CodeUpgrade.Issues {
	public sealed class MemberNameChangedIssueDefinition : MemberChangedIssueDefinition {
		#region Required Parameters
		public string CurrentName;

		#endregion

		#region IIssueDefinition Members

		public override Instructions GetInstructions() {
			return InstructionsConverter.ParseInstructions($"Name of the member [signature]{this.Signature}[/signature] [b]was renamed[/b]. Use [signature]{this.CurrentName}[/signature] instead.");
		}

		#endregion
	}
}
