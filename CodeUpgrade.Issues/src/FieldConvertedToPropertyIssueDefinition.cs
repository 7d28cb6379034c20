/*
 * Reports a field that became a property. The message tells users to copy it into a local variable
 * before passing it as an out or ref argument.
 */
using System;
namespace Kentico.CodeUpgrade.Issues {
	public sealed class FieldConvertedToPropertyIssueDefinition : MemberChangedIssueDefinition {
		#region Constructor

		/// <summary>
		/// Kind is preset here, but IssueLoader runs SetParams after construction, so a Kind
		/// parameter in the XML replaces it.
		/// </summary>
		public FieldConvertedToPropertyIssueDefinition() {
			this.Kind = "Field";
		}

		#endregion

		#region IIssueDefinition Members

		public override Instructions GetInstructions() {
			var declaringType = DeclaringTypeKind.UpperCaseFirst();
			// UpperCaseFirst returns an empty string for a null or empty DeclaringTypeKind, so the
			// message then starts with the generic word Type.
			if (String.IsNullOrEmpty(declaringType)) {
				declaringType = "Type";
			}

			return InstructionsConverter.ParseInstructions($"{declaringType} field [signature]{this.Signature}[/signature] [b]was converted to property[/b]. You need to use local variable to pass this field as out or ref parameter of a method.");
		}

		#endregion
	}
}
