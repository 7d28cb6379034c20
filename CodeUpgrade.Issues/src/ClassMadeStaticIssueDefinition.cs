/*
 * Reports that a class became static. IssueLoader fills FullName and Instructions by field name,
 * and the message wraps the name in signature markup before adding the translated instructions.
 */
namespace Kentico.CodeUpgrade.Issues {
	public class ClassMadeStaticIssueDefinition : IIssueDefinition {
		#region Required Parameters

		public string FullName;
		public string Instructions;

		#endregion

		#region IIssueDefinition Members

		public Instructions GetInstructions() {
			return InstructionsConverter.ParseInstructions(string.Format("Class [signature]{0}[/signature] [b]was made static[/b]. {1}", this.FullName, InstructionsConverter.TranslateInstructions(this.Instructions)));
		}

		#endregion
	}
}
