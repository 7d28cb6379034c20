/*
 * Reports a removed type. The capitalised Kind and marked-up FullName come first, followed by the
 * translated text of the Instructions parameter.
 */
namespace Kentico.CodeUpgrade.Issues {
	public class TypeRemovedIssueDefinition : IIssueDefinition {
		#region Required Parameters
		public string Kind;
		public string FullName;
		public string Instructions;

		#endregion

		#region IIssueDefinition Members

		public Instructions GetInstructions() {
			return InstructionsConverter.ParseInstructions($"{Kind.UpperCaseFirst()} [signature]{this.FullName}[/signature] [b]was removed[/b]. {InstructionsConverter.TranslateInstructions(this.Instructions)}");
		}

		#endregion
	}
}
