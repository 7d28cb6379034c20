/*
 * Describes a removed member accessor: IssueLoader fills the public fields from XML parameters of
 * the same name. GetInstructions combines them, plus the translated Instructions text, into one
 * marked-up message for InstructionsConverter.ParseInstructions.
 */
namespace Kentico.CodeUpgrade.Issues {
	public class AccessorRemovedIssueDefinition : IIssueDefinition {
		#region Required Parameters

		public string Kind;
		public string DeclaringTypeKind;
		public string MemberKind;
		public string MemberSignature;
		public string Instructions;

		#endregion

		#region IIssueDefinition Members

		public Instructions GetInstructions() {
			return InstructionsConverter.ParseInstructions($"{Kind.UpperCaseFirst()} accessor for {DeclaringTypeKind.ToLowerInvariant()} {MemberKind.ToLowerInvariant()} [signature]{MemberSignature}[/signature] [b]was removed[/b]. {InstructionsConverter.TranslateInstructions(Instructions)}");
		}

		#endregion
	}
}
