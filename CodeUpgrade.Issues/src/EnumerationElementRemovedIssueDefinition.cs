/*
 * Reports a removed enumeration element. Besides the inherited names it takes an Instructions
 * parameter, whose translated text follows the sentence; IssueLoader maps two spellings of the
 * type string here.
 */
namespace Kentico.CodeUpgrade.Issues {
	public class EnumerationElementRemovedIssueDefinition : EnumerationElementChangedIssueDefinition {
		#region Required Parameters
		public string Instructions;

		#endregion

		#region IIssueDefinition Members

		public override Instructions GetInstructions() {
			return InstructionsConverter.ParseInstructions($"Enumeration [signature]{this.EnumerationFullName}[/signature] element [name]{this.Name}[/name] [b]was removed[/b]. {InstructionsConverter.TranslateInstructions(this.Instructions)}");
		}

		#endregion
	}
}
