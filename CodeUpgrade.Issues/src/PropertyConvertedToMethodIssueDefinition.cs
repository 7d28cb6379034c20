/*
 * Reports a property that became a method. The constructor presets Kind to Property, but a Kind
 * parameter from the XML replaces it when SetParams runs.
 */
namespace Kentico.CodeUpgrade.Issues {
	public sealed class PropertyConvertedToMethodIssueDefinition : MemberChangedIssueDefinition {
		#region Constructor

		public PropertyConvertedToMethodIssueDefinition() {
			this.Kind = "Property";
		}
		#endregion

		#region IIssueDefinition Members

		public override Instructions GetInstructions() {
			return InstructionsConverter.ParseInstructions($"{DeclaringTypeKind.UpperCaseFirst()} property [signature]{this.Signature}[/signature] [b]was converted to method[/b].");
		}

		#endregion
	}
}
