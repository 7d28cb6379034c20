/*
 * Reports a method that became a property. The constructor presets Kind to Method, but a Kind
 * parameter from the XML replaces it when SetParams runs.
 */
namespace Kentico.CodeUpgrade.Issues {
	public sealed class MethodConvertedToPropertyIssueDefinition : MemberChangedIssueDefinition {
		#region Constructor

		public MethodConvertedToPropertyIssueDefinition() {
			this.Kind = "Method";
		}
		#endregion

		#region IIssueDefinition Members

		public override Instructions GetInstructions() {
			return InstructionsConverter.ParseInstructions($"{DeclaringTypeKind.UpperCaseFirst()} method [signature]{this.Signature}[/signature] [b]was converted to property[/b].");
		}

		#endregion
	}
}
